/*
 * Lobby entry for one connected player that syncs the chosen actor id and ready flag and shows
 * them in the lobby scene. The owning client calls a Cmd, and the server relays an Rpc whose
 * host-side run writes the SyncVar. Each hook then shows a lobby model or a ready pose. RpcReady
 * and RpcExit show a stage-out panel on every client and give only the host the closing callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;


public class LobbyActor : NetworkLobbyPlayer
{
    #region Field
    [SyncVar(hook = "OnActorId")]
    public int m_iActorId;
    [SyncVar(hook = "OnActorReady")]
    public bool m_bActorReady;
    #endregion

    #region Property
    public int ActorId
    {
        get
        {
            return m_iActorId;
        }
    }

    public bool ActorReady
    {
        get
        {
            return m_bActorReady;
        }
    }
    #endregion

    #region Override
    public override void OnClientEnterLobby()
    {
        base.OnClientEnterLobby();
        gameObject.SetActive(true);
    }

    public override void OnClientExitLobby()
    {
        base.OnClientExitLobby();
        gameObject.SetActive(false);
    }

    public override void OnClientReady(bool bActorReady)
    {
        // Only the owning client may send the command, so remote copies ignore this callback.
        if(isLocalPlayer == false)
        {
            return;
        }
        CmdActorReady(bActorReady);
    }
    #endregion

    #region Method
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(0.3f);
        // The local player's object survives scene loads always, and the remote one only in versus
        // mode.
        if(isLocalPlayer == true ||
            Singleton<RoundData>.Ref.Mode == ModeType.eVersus)
        {
            DontDestroyOnLoad(gameObject);
        }
        if(isLocalPlayer == true)
        {
            Singleton<ActorData>.Ref.LobbyPlayer = this;
        }
        else
        {
            Singleton<ActorData>.Ref.LobbyTarget = this;
        }
        // Applies the current values once by hand, so the model and ready pose appear even if the
        // values never change later.
        OnActorId(m_iActorId);
        OnActorReady(m_bActorReady);
    }

    [Command]
    public void CmdActorId(int iActorId)
    {
        if(iActorId == m_iActorId)
        {
            return;
        }
        RpcActorId(iActorId);
    }

    [ClientRpc]
    public void RpcActorId(int iActorId)
    {
        // Only the host's run writes the SyncVar, because SyncVars are set on the server and
        // copied out to clients.
        if(isServer == false)
        {
            return;
        }
        m_iActorId = iActorId;
    }

    public void OnActorId(int iActorId)
    {
        GameObject rSpawn = isLocalPlayer == true ?
            GameObject.Find("SpawnPlayer") : GameObject.Find("SpawnTarget");
        // Returns when the current scene has no spawn object, so no model is made.
        if(rSpawn == null)
        {
            return;
        }

        // Each id change pops a fresh lobby model at the spawn's pose and pushes the previous
        // selection back to the pool.
        GameObject rObject = Singleton<ObjectPool>.Ref.Pop(
          Singleton<TableSystem>.Ref.ActorTable[iActorId].LobbyPrefab,
          rSpawn.transform.position, null);
        rObject.transform.rotation = rSpawn.transform.rotation;
        rObject.transform.localScale = rSpawn.transform.localScale;

        if (isLocalPlayer == true)
        {
            if (Singleton<ActorData>.Ref.SelectPlayer != null)
            {
                Singleton<ObjectPool>.Ref.Push(Singleton<ActorData>.Ref.SelectPlayer);
            }
            Singleton<ActorData>.Ref.SelectPlayer = rObject;
        }
        else
        {
            if (Singleton<ActorData>.Ref.SelectTarget != null)
            {
                Singleton<ObjectPool>.Ref.Push(Singleton<ActorData>.Ref.SelectTarget);
            }
            Singleton<ActorData>.Ref.SelectTarget = rObject;
        }
    }

    [Command]
    public void CmdActorReady(bool bActorReady)
    {
        if(bActorReady == m_bActorReady)
        {
            return;
        }
        RpcActorReady(bActorReady);
    }

    [ClientRpc]
    public void RpcActorReady(bool bActorReady)
    {
        if(isServer == false)
        {
            return;
        }
        m_bActorReady = bActorReady;
    }

    public void OnActorReady(bool bActorReady)
    {
        // Only becoming ready plays an animation; turning unready leaves the pose as it is.
        if(bActorReady == false)
        {
            return;
        }

        GameObject rSelect = null;
        if(isLocalPlayer == true)
        {
            rSelect = Singleton<ActorData>.Ref.SelectPlayer;
        }
        else
        {
            rSelect = Singleton<ActorData>.Ref.SelectTarget;
        }

        if(rSelect != null)
        {
            // Cross-fades on layer 0 over 0.1 of normalized time and starts the state at its
            // beginning.
            rSelect.GetComponent<Animator>().CrossFade("Lobby_Ready", 0.1f, 0, 0f);
        }
    }

    [ClientRpc]
    public void RpcReady()
    {
        GameObject rSfxStage = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/StageOut");
        if(isServer == true)
        {
            // Only the host gets the panel's callback, which calls ServerChangeScene for Play.
            rSfxStage.GetComponent<SfxStage>().SetParam(() => {
                NetworkSystem.Ref.ServerChangeScene("Play");
            });
        }
        Singleton<SoundSystem>.Ref.FadeBgm();
    }

    [ClientRpc]
    public void RpcExit()
    {
        // Clears the static network scene name before leaving; only the host's callback stops the
        // network.
        NetworkManager.networkSceneName = string.Empty;

        GameObject rSfxStage = Singleton<PanelPool>.Ref.Pop("Prefab/UI/Sfx/StageOut");
        if(isServer == true)
        {
            rSfxStage.GetComponent<SfxStage>().SetParam(() => {
                NetworkSystem.Ref.Stop();
            });
        }
    }
    #endregion
}
