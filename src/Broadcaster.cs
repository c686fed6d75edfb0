/*
 * Joins a discovered host: each received LAN broadcast sets the lobby's address and starts a
 * client.
 */
using UnityEngine.Networking;

public class Broadcaster : NetworkDiscovery
{
    public override void OnReceivedBroadcast(string strAddress, string strPort)
    {
        NetworkSystem.Ref.networkAddress = strAddress;
        NetworkSystem.Ref.StartClient();
    }
}
