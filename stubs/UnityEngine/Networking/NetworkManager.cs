// Stand-in for UNET's NetworkManager in host mode. StartHost: OnStartHost, OnStartServer,
// OnServerConnect (connection 0), OnStartClient, then on the next frame OnClientConnect, whose base
// makes the client ready and adds its player. Stopping loads the offline scene.
using UnityEngine.Networking.Match;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public static string networkSceneName = "";
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public string offlineScene = "";
        public bool dontDestroyOnLoad = true;
        public string matchName = "default";
        public uint matchSize = 4;
        public NetworkMatch matchMaker;
        public MatchInfo matchInfo;
        public System.Collections.Generic.List<MatchDesc> matches;
        public NetworkClient client;

        void Awake()
        {
            NetworkServer.Init();
            if (dontDestroyOnLoad && singleton)
            {
                if (singleton != this) Destroy(gameObject);
                return;
            }
            singleton = this;
            if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
        }

        public NetworkClient StartHost(MatchInfo info) { matchInfo = info; return StartHost(); }

        public virtual NetworkClient StartHost()
        {
            OnStartHost();
            StartServer();
            NetworkClient rClient = client = new NetworkClient { connection = NetworkServer.local = new NetworkConnection() };
            OnServerConnect(rClient.connection);
            OnStartClient(rClient);
            NetworkServer.Post(() =>
            {
                if (client != rClient) return;
                rClient.isConnected = true;
                OnClientConnect(rClient.connection);
            });
            return rClient;
        }

        public bool StartServer()
        {
            NetworkServer.active = true;
            OnStartServer();
            return true;
        }

        public NetworkClient StartClient(MatchInfo info) { matchInfo = info; return StartClient(); }

        // No server answers here: the client waits to connect.
        public NetworkClient StartClient()
        {
            client = new NetworkClient { connection = new NetworkConnection() };
            OnStartClient(client);
            return client;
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
            client = null;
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

        internal virtual void ServerAddPlayer(NetworkConnection conn, short playerControllerId) { }

        public void StartMatchMaker()
        {
            matchMaker = gameObject.AddComponent<NetworkMatch>();
        }

        public void StopMatchMaker()
        {
            if (matchMaker) Destroy(matchMaker);
            matchMaker = null;
            matchInfo = null;
            matches = null;
        }

        public virtual void OnStartHost() { }
        public virtual void OnStartServer() { }
        public virtual void OnStartClient(NetworkClient client) { }
        public virtual void OnServerConnect(NetworkConnection conn) { }

        public virtual void OnServerDisconnect(NetworkConnection conn)
        {
            foreach (NetworkIdentity rId in conn.players.ToArray()) NetworkServer.Destroy(rId.gameObject);
        }

        public virtual void OnServerError(NetworkConnection conn, int errorCode) { }

        public virtual void OnClientConnect(NetworkConnection conn)
        {
            ServerAddPlayer(conn, 0);
        }

        public virtual void OnClientDisconnect(NetworkConnection conn)
        {
            StopClient();
        }

        public virtual void OnClientError(NetworkConnection conn, int errorCode) { }

        public virtual void OnMatchCreate(CreateMatchResponse matchInfo)
        {
            if (matchInfo.success) StartHost(new MatchInfo(matchInfo));
        }

        public virtual void OnMatchList(ListMatchResponse matchList)
        {
            matches = matchList.matches;
        }

        public virtual void OnMatchJoined(JoinMatchResponse matchInfo)
        {
            if (matchInfo.success) StartClient(new MatchInfo(matchInfo));
        }
    }
}
