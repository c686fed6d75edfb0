// Stand-in for UNET's NetworkLobbyManager and NetworkLobbyPlayer in host mode. On the client's
// connect: OnClientEnterLobby for the slots, then the lobby player (OnLobbyServerCreateLobbyPlayer,
// else lobbyPlayerPrefab) takes a free slot and becomes the connection's player. When every player
// is ready OnLobbyServerPlayersReady runs (by default ServerChangeScene(playScene)). When a scene
// other than the lobby has loaded: OnClientExitLobby for the slots, then for each lobby player
// OnLobbyServerCreateGamePlayer and OnLobbyServerSceneLoadedForPlayer, and the game player
// replaces the lobby player.
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkLobbyManager : NetworkManager
    {
        public string lobbyScene = "";
        public string playScene = "";
        public NetworkLobbyPlayer lobbyPlayerPrefab;
        public int minPlayers = 1;
        public int maxPlayers = 4;
        public NetworkLobbyPlayer[] lobbySlots = new NetworkLobbyPlayer[0];

        public override void OnStartServer()
        {
            lobbySlots = new NetworkLobbyPlayer[maxPlayers];
        }

        public override void OnClientConnect(NetworkConnection conn)
        {
            foreach (NetworkLobbyPlayer rSlot in lobbySlots) if (rSlot) { rSlot.readyToBegin = false; rSlot.OnClientEnterLobby(); }
            base.OnClientConnect(conn);
        }

        internal override void ServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            int iSlot = System.Array.FindIndex(lobbySlots, s => !s);
            if (iSlot < 0) return;
            GameObject rObject = OnLobbyServerCreateLobbyPlayer(conn, playerControllerId);
            if (rObject == null) rObject = (GameObject)Instantiate(lobbyPlayerPrefab.gameObject);
            NetworkLobbyPlayer rPlayer = rObject.GetComponent<NetworkLobbyPlayer>();
            rPlayer.slot = (byte)iSlot;
            lobbySlots[iSlot] = rPlayer;
            NetworkServer.AddPlayerForConnection(conn, rObject, playerControllerId);
        }

        internal void ServerReadyToBegin(NetworkLobbyPlayer rPlayer, bool bReady)
        {
            rPlayer.readyToBegin = bReady;
            NetworkServer.Post(() => { if (rPlayer) rPlayer.OnClientReady(bReady); });
            if (SceneManager.GetActiveScene().name != lobbyScene) return;
            int iPlayers = 0, iReady = 0;
            foreach (NetworkIdentity rId in NetworkServer.local.players)
            {
                NetworkLobbyPlayer rLobbyPlayer = rId.GetComponent<NetworkLobbyPlayer>();
                if (!rLobbyPlayer) continue;
                iPlayers++;
                if (rLobbyPlayer.readyToBegin) iReady++;
            }
            if (iReady >= minPlayers && iReady == iPlayers) OnLobbyServerPlayersReady();
        }

        internal override void SceneLoaded()
        {
            if (networkSceneName == lobbyScene) return;
            foreach (NetworkLobbyPlayer rSlot in lobbySlots) if (rSlot) rSlot.OnClientExitLobby();
            NetworkConnection rConn = NetworkServer.local;
            foreach (NetworkIdentity rId in rConn.players.ToArray())
            {
                if (!rId || !rId.GetComponent<NetworkLobbyPlayer>()) continue;
                GameObject rGamePlayer = OnLobbyServerCreateGamePlayer(rConn, rId.playerControllerId);
                // UNET instantiates gamePlayerPrefab when this hook gives null; here there is no
                // such prefab, so the lobby player is kept as the connection's player, and it is
                // also kept when the scene-loaded hook returns false.
                if (rGamePlayer == null || !OnLobbyServerSceneLoadedForPlayer(rId.gameObject, rGamePlayer)) continue;
                NetworkServer.ReplacePlayerForConnection(rConn, rGamePlayer, rId.playerControllerId);
            }
        }

        public virtual GameObject OnLobbyServerCreateLobbyPlayer(NetworkConnection conn, short playerControllerId) => null;
        public virtual GameObject OnLobbyServerCreateGamePlayer(NetworkConnection conn, short playerControllerId) => null;
        public virtual bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer) => true;
        public virtual void OnLobbyServerPlayersReady() { ServerChangeScene(playScene); }
    }

    public class NetworkLobbyPlayer : NetworkBehaviour
    {
        public byte slot;
        public bool readyToBegin;

        public override void OnStartClient()
        {
            if (!(NetworkManager.singleton is NetworkLobbyManager rLobby)) return;
            rLobby.lobbySlots[slot] = this;
            readyToBegin = false;
            OnClientEnterLobby();
        }

        public void SendReadyToBeginMessage()
        {
            // Acts only in a process where the server is running, calling the manager directly,
            // where UNET sends a ready message from any client; a client-only process does nothing
            // here.
            if (NetworkServer.active && NetworkManager.singleton is NetworkLobbyManager rLobby) rLobby.ServerReadyToBegin(this, true);
        }

        public virtual void OnClientEnterLobby() { }
        public virtual void OnClientExitLobby() { }
        public virtual void OnClientReady(bool readyState) { }
    }
}
