// Stand-in for UNET's NetworkIdentity, NetworkBehaviour and the attributes its weaver reads. On a
// host a Command or ClientRpc method simply runs; SyncVar hooks are called by NetworkServer's frame
// hook when a field's value changes.
using System;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute { public string hook; }
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute { }

    public struct NetworkInstanceId
    {
        public NetworkInstanceId(uint value) { Value = value; }
        public uint Value { get; }
    }

    // The serialization streams only appear in OnSerialize/OnDeserialize signatures: a host with no
    // remote client sends no state.
    public class NetworkWriter { }
    public class NetworkReader { }

    public sealed class NetworkIdentity : MonoBehaviour
    {
        internal bool m_IsServer;
        public NetworkInstanceId netId { get; internal set; }
        public bool isServer => m_IsServer && NetworkServer.active;
        public bool isLocalPlayer { get; internal set; }
        public NetworkConnection connectionToClient { get; internal set; }
        public short playerControllerId { get; internal set; } = -1;
        // The server, and the client the object was given to, have authority; here both are this host.
        public bool hasAuthority => isServer && (connectionToClient == null || connectionToClient.connectionId == 0);
    }

    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        internal object[] m_SyncSnap;
        NetworkIdentity m_Identity;
        NetworkIdentity Identity => m_Identity ? m_Identity : (m_Identity = GetComponent<NetworkIdentity>());
        public bool isServer => Identity.isServer;
        public bool isLocalPlayer => Identity.isLocalPlayer;
        public bool hasAuthority => Identity.hasAuthority;

        public virtual void OnStartClient() { }
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
    }
}
