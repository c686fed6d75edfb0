// Stand-in for UNET's NetworkManager in host mode. StartHost: OnStartServer, OnServerConnect
// (connection 0), then on the next frame OnClientConnect, whose base makes the client ready and adds
// its player. Stopping loads the offline scene.
using UnityEngine.Networking.Match;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public static string networkSceneName = "";
        public string networkAddress = "localhost";
        public string offlineScene = "";
        public string matchName = "default";
        public NetworkMatch matchMaker;
        NetworkConnection m_rClient;

        void Awake()
        {
            NetworkServer.Init();
            if (singleton)
            {
                if (singleton != this) Destroy(gameObject);
                return;
            }
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public void StartHost()
        {
            StartServer();
            NetworkConnection rClient = m_rClient = NetworkServer.local = new NetworkConnection();
            OnServerConnect(rClient);
            NetworkServer.Post(() =>
            {
                if (m_rClient == rClient) OnClientConnect(rClient);
            });
        }

        public void StartServer()
        {
            NetworkServer.active = true;
            OnStartServer();
        }

        // No server answers here: the client waits to connect.
        public void StartClient()
        {
            m_rClient = new NetworkConnection();
        }

        public void StopHost()
        {
            StopServer();
            StopClient();
        }

        public void StopServer()
        {
            if (!NetworkServer.active) return;
            NetworkServer.active = false;
            StopMatchMaker();
            if (!string.IsNullOrEmpty(offlineScene)) ServerChangeScene(offlineScene);
        }

        public void StopClient()
        {
            m_rClient = null;
            StopMatchMaker();
            NetworkServer.DestroyAll();
            if (!string.IsNullOrEmpty(offlineScene) && offlineScene != networkSceneName)
            {
                networkSceneName = offlineScene;
                SceneManager.LoadScene(offlineScene);
            }
        }

        public void ServerChangeScene(string newSceneName)
        {
            if (string.IsNullOrEmpty(newSceneName)) return;
            networkSceneName = newSceneName;
            SceneManager.LoadScene(newSceneName);
            NetworkServer.Loading(newSceneName);
        }

        // The scene of ServerChangeScene is loaded: the server and then the host's client see it.
        internal virtual void SceneLoaded() { }

        /// <summary>
        /// Empty in this stub. UNET's OnServerAddPlayer instantiates the manager's player prefab
        /// and adds it for the connection with AddPlayerForConnection.
        /// </summary>
        internal virtual void ServerAddPlayer(NetworkConnection conn, short playerControllerId) { }

        public void StartMatchMaker()
        {
            matchMaker = gameObject.AddComponent<NetworkMatch>();
        }

        public void StopMatchMaker()
        {
            if (matchMaker) Destroy(matchMaker);
            matchMaker = null;
        }

        public virtual void OnStartServer() { }
        public virtual void OnServerConnect(NetworkConnection conn) { }

        public virtual void OnServerDisconnect(NetworkConnection conn)
        {
            foreach (NetworkIdentity rId in conn.players.ToArray()) NetworkServer.Destroy(rId.gameObject);
        }

        public virtual void OnServerError(NetworkConnection conn, int errorCode) { }

        public virtual void OnClientConnect(NetworkConnection conn)
        {
            // This stub always adds player 0 and has no autoCreatePlayer setting. UNET's base adds
            // the player only when autoCreatePlayer is on.
            ServerAddPlayer(conn, 0);
        }

        public virtual void OnClientDisconnect(NetworkConnection conn)
        {
            StopClient();
        }

        public virtual void OnClientError(NetworkConnection conn, int errorCode) { }

        public virtual void OnMatchCreate(CreateMatchResponse matchInfo)
        {
            if (matchInfo.success) StartHost();
        }

        public virtual void OnMatchJoined(JoinMatchResponse matchInfo)
        {
            if (matchInfo.success) StartClient();
        }
    }
}
