/*
 * Runs the game's lobby networking for two paths: local-host play for challenge, time attack and
 * training, and versus play either over LAN discovery or through the Unity matchmaker. m_bMatch
 * picks between the versus paths, and LanMode reads it together with RoundData's mode. In LAN
 * versus the host advertises with StartBroadcast(true) and stops once a remote connection arrives,
 * then advertises again if that peer leaves the lobby. Broadcaster receives the advert on the
 * other side and starts the client. Stop tears down whichever path is running, and the disconnect
 * and error callbacks show message panels that lead back to it.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.Types;
using UnityEngine.SceneManagement;

public class NetworkSystem : NetworkLobbyManager
{
    /// <summary>
    /// Discovery component used for LAN adverts; it must be assigned, since StartBroadcast and
    /// StopBroadcast use it without a null check.
    /// </summary>
    public NetworkDiscovery m_rDiscovery;
    /// <summary>
    /// True from StartMatch until Stop or Clear; while set, versus play is matchmaker play and
    /// LanMode is false.
    /// </summary>
    private bool m_bMatch;
    /// <summary>
    /// Only OnMatchCreate sets this, and StopMatch passes it back to the matchmaker to destroy the
    /// match.
    /// </summary>
    private ulong m_ulMatchId;

    /// <summary>
    /// Casts the lobby manager's static singleton, so it is only valid while the active network
    /// manager is a NetworkSystem.
    /// </summary>
    public static NetworkSystem Ref
    {
        get { return (NetworkSystem)singleton; }
    }

    public bool LanMode { get { return Singleton<RoundData>.Ref.Mode == ModeType.eVersus && !m_bMatch; } }

    /// <summary>
    /// Resets the match flag and id, so the next versus session counts as LAN until StartMatch runs
    /// again.
    /// </summary>
    public void Clear()
    {
        m_bMatch = false;
        m_ulMatchId = 0;
    }

    public void StartBroadcast(bool bStartAsServer)
    {
        // Initialize runs before either start call so that the discovery socket is set up.
        m_rDiscovery.Initialize();

        // The host sends adverts and the client listens; a heard advert reaches
        // Broadcaster.OnReceivedBroadcast.
        if (bStartAsServer)
        {
            m_rDiscovery.StartAsServer();
        }
        else
        {
            m_rDiscovery.StartAsClient();
        }
    }

    public void StopBroadcast()
    {
        // StopBroadcast is only called while discovery is running, so a repeated stop, as from
        // OnServerConnect and then Stop, does nothing.
        if (m_rDiscovery.running)
        {
            m_rDiscovery.StopBroadcast();
        }
    }

    public void Stop()
    {
        // Modes not listed here, such as eNone, leave the network running.
        switch (Singleton<RoundData>.Ref.Mode)
        {
            case ModeType.eChallenge:
            case ModeType.eTimeattack:
            case ModeType.eTraining:
                StopHost();
                break;

            case ModeType.eVersus:
                if (m_bMatch)
                {
                    // The flag is cleared before teardown, so LanMode reads true again afterwards.
                    m_bMatch = false;

                    // A matchmaker host destroys the match first; OnMatchDestroyed then stops the
                    // host.
                    if (NetworkServer.active) { StopMatch(); }
                    else { StopClient(); }
                }
                else
                {
                    // A LAN host stops advertising and then stops both its server and local
                    // client; a LAN client only disconnects.
                    StopBroadcast();

                    if (NetworkServer.active) { StopHost(); }
                    else { StopClient(); }
                }
                break;
        }
    }

    /// <summary>
    /// Outside versus, the server also spawns one extra lobby object with authority given to the
    /// connection. The instance returned here is the one the lobby manager uses as this
    /// connection's lobby player.
    /// </summary>
    public override GameObject OnLobbyServerCreateLobbyPlayer(NetworkConnection rConn, short shControllerId)
    {
        if (Singleton<RoundData>.Ref.Mode != ModeType.eVersus)
        {
            GameObject rLobbyObject = (GameObject)Instantiate(lobbyPlayerPrefab.gameObject);

            NetworkServer.SpawnWithClientAuthority(rLobbyObject, rConn);
        }

        return (GameObject)Instantiate(lobbyPlayerPrefab.gameObject);
    }

    /// <summary>
    /// Outside versus, an NPC actor is taken from ObjectPool using the first ActorTable row, then
    /// spawned with the connection's authority. The returned player prefab is picked by connection:
    /// the host's own connection, id 0, uses LobbyPlayer's actor, and any remote connection, such
    /// as id 1, uses LobbyTarget's.
    /// </summary>
    public override GameObject OnLobbyServerCreateGamePlayer(NetworkConnection rConn, short shControllerId)
    {
        if (Singleton<RoundData>.Ref.Mode != ModeType.eVersus)
        {
            GameObject rActor = Singleton<ObjectPool>.Ref.Pop(Singleton<TableSystem>.Ref.ActorTable[0].Prefab);
            rActor.GetComponent<Actor>().m_eType = ActorType.eNpc;

            NetworkServer.SpawnWithClientAuthority(rActor, rConn);
        }

        int iId = rConn.connectionId > 0 ? Singleton<ActorData>.Ref.LobbyTarget.ActorId : Singleton<ActorData>.Ref.LobbyPlayer.ActorId;
        return Instantiate(Resources.Load(Singleton<TableSystem>.Ref.ActorTable[iId].Prefab)) as GameObject;
    }

    public override bool OnLobbyServerSceneLoadedForPlayer(GameObject rLobbyPlayer, GameObject rPlayPlayer)
    {
        return base.OnLobbyServerSceneLoadedForPlayer(rLobbyPlayer, rPlayPlayer);
    }

    /// <summary>
    /// When every lobby player is ready, the local lobby actor, if there is one, sends RpcReady to
    /// the clients.
    /// </summary>
    public override void OnLobbyServerPlayersReady()
    {
        LobbyActor rLobbyActor = Singleton<ActorData>.Ref.LobbyPlayer;

        if (rLobbyActor != null)
        {
            rLobbyActor.RpcReady();
        }
    }

    public override void OnServerConnect(NetworkConnection rConn)
    {
        base.OnServerConnect(rConn);

        // Connection 0 is the host's own local client; only a remote peer (id > 0) ends the LAN
        // advert.
        if (LanMode)
        {
            if (rConn.connectionId > 0)
            {
                StopBroadcast();
            }
        }
    }

    public override void OnServerDisconnect(NetworkConnection rConn)
    {
        base.OnServerDisconnect(rConn);

        // A peer that leaves while the lobby scene is active has its selected target returned to
        // the pool. In LAN mode, the host then advertises again so a new peer can find it.
        if (string.Equals(lobbyScene, SceneManager.GetActiveScene().name))
        {
            Singleton<ObjectPool>.Ref.Push(Singleton<ActorData>.Ref.SelectTarget);

            if (LanMode)
            {
                if (rConn.connectionId > 0)
                {
                    StartBroadcast(true);
                }
            }
        }
        else
        {
            // Outside the lobby, a message panel appears. Confirming it plays the stage-out
            // effect, and when the effect ends ads are turned on and Stop tears the session down.
            GameObject rMessagePrefab = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
            PanelMessage rMessage = rMessagePrefab.GetComponent<PanelMessage>();
            rMessage.SetParam(ScriptHelper.GetLocalizeById(0), () =>
            {
                GameObject rSfxPrefab = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/StageOut");
                SfxStage rStage = rSfxPrefab.GetComponent<SfxStage>();
                rStage.SetParam(() =>
                {
                    Singleton<Admob>.Ref.Show = true;
                    Stop();
                });
            });
        }
    }

    /// <summary>
    /// Shows a message panel with the localized text for id 1 followed by the error code.
    /// </summary>
    public override void OnServerError(NetworkConnection rConn, int iErrorCode)
    {
        GameObject rMessagePrefab = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
        PanelMessage rMessage = rMessagePrefab.GetComponent<PanelMessage>();
        rMessage.SetParam(StringHelper.Plus(ScriptHelper.GetLocalizeById(1), iErrorCode.ToString()));
    }

    /// <summary>
    /// Closes the loading panel and plays the stage-out effect. When the effect ends it removes
    /// itself and opens the selection panel.
    /// </summary>
    public override void OnClientConnect(NetworkConnection rConn)
    {
        base.OnClientConnect(rConn);

        Singleton<PanelPool>.Ref.Push(Singleton<PanelPool>.Ref.Get("PanelLoading"));

        GameObject rPrefab = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/StageOut");
        SfxStage rSfxStage = rPrefab.GetComponent<SfxStage>();
        rSfxStage.SetParam(() =>
        {
            Singleton<PanelPool>.Ref.Push(Singleton<PanelPool>.Ref.Get("StageOut"));
            Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelSelect");
        });

        if (LanMode)
        {
            // A client's connection to its host uses an id above 0, so a LAN client stops
            // listening once connected.
            if (rConn.connectionId > 0)
            {
                StopBroadcast();
            }
        }
    }

    public override void OnClientDisconnect(NetworkConnection rConn)
    {
        base.OnClientDisconnect(rConn);
    }

    /// <summary>
    /// Shows a message panel with the localized text for id 2 followed by the error code.
    /// </summary>
    public override void OnClientError(NetworkConnection rConn, int iErrorCode)
    {
        GameObject rMessagePrefab = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Panel/PanelMessage");
        PanelMessage rMessage = rMessagePrefab.GetComponent<PanelMessage>();
        rMessage.SetParam(StringHelper.Plus(ScriptHelper.GetLocalizeById(2), iErrorCode.ToString()));
    }

    /// <summary>
    /// Asks for the first page holding at most one match and joins it if there is one. Otherwise it
    /// creates an advertised match with no password, using the manager's matchName and maxPlayers.
    /// </summary>
    public void StartMatch()
    {
        m_bMatch = true;

        StartMatchMaker();
        matchMaker.ListMatches(0, 1, string.Empty, rResponse =>
        {
            if (rResponse.success && rResponse.matches.Count > 0)
            {
                matchMaker.JoinMatch(rResponse.matches[0].networkId, string.Empty, OnMatchJoined);
            }
            else
            {
                matchMaker.CreateMatch(matchName, (uint)maxPlayers, true, string.Empty, OnMatchCreate);
            }
        });
    }

    public void StopMatch()
    {
        matchMaker.DestroyMatch((NetworkID)m_ulMatchId, OnMatchDestroyed);
    }

    public override void OnMatchCreate(CreateMatchResponse rResponse)
    {
        base.OnMatchCreate(rResponse);

        // Kept so that StopMatch can later destroy this match.
        m_ulMatchId = (ulong)rResponse.networkId;
    }

    /// <summary>
    /// Completes the host side of Stop: the host is stopped only once the matchmaker has answered
    /// the destroy request.
    /// </summary>
    public void OnMatchDestroyed(BasicResponse rResponse)
    {
        StopHost();
    }
}
