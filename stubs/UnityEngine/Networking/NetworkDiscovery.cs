// Stand-in for UNET's NetworkDiscovery: LAN broadcast on this one machine, where no other game
// broadcasts or listens, so a client never receives a broadcast.
namespace UnityEngine.Networking
{
    public class NetworkDiscovery : MonoBehaviour
    {
        bool m_bInitialized;
        public bool running { get; private set; }

        public bool Initialize() => m_bInitialized = true;

        public bool StartAsServer() => Begin();

        public bool StartAsClient() => Begin();

        bool Begin()
        {
            if (!m_bInitialized || running) return false;
            return running = true;
        }

        public void StopBroadcast()
        {
            running = false;
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }
    }
}
