// Stand-in for UNET's NetworkServer and NetworkConnection in host mode: one process,
// one connection (id 0, the host's own client). Its frame hook delivers what the local client would
// receive on its next update (connect, ready messages, match service answers), finishes a server
// scene change once the scene is loaded, and calls SyncVar hooks for changed fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkConnection
    {
        public int connectionId;
        internal List<NetworkIdentity> players = new List<NetworkIdentity>();
    }

    public static class NetworkServer
    {
        public static bool active { get; internal set; }
        internal static NetworkConnection local;
        static uint s_NextId;
        static readonly List<NetworkIdentity> s_Spawned = new List<NetworkIdentity>();
        static List<Action> s_Posted = new List<Action>();
        static readonly Dictionary<Type, (FieldInfo, MethodInfo)[]> s_SyncVars = new Dictionary<Type, (FieldInfo, MethodInfo)[]>();
        static string s_Loading;
        static int s_Tick, s_LoadTick;

        static bool s_bHooked;

        internal static void Init()
        {
            if (s_bHooked) return;
            s_bHooked = true;
            Engine.FrameHooks += Tick;
            Engine.OnReset += () =>
            {
                active = false; local = null; s_NextId = 0; s_Spawned.Clear(); s_Posted.Clear(); s_Loading = null;
                NetworkManager.singleton = null; NetworkManager.networkSceneName = "";
                Match.NetworkMatch.s_Matches.Clear();
            };
        }

        public static bool SpawnWithClientAuthority(GameObject obj, GameObject player)
        {
            NetworkIdentity rOwner = player.GetComponent<NetworkIdentity>();
            return rOwner.connectionToClient != null && Spawn(obj, rOwner.connectionToClient);
        }

        public static bool SpawnWithClientAuthority(GameObject obj, NetworkConnection conn) => Spawn(obj, conn);

        public static void Destroy(GameObject obj)
        {
            NetworkIdentity rId = obj.GetComponent<NetworkIdentity>();
            s_Spawned.Remove(rId);
            rId.connectionToClient?.players.Remove(rId);
            Object.Destroy(obj);
        }

        internal static void AddPlayerForConnection(NetworkConnection conn, GameObject obj, short playerControllerId)
        {
            NetworkIdentity rId = obj.GetComponent<NetworkIdentity>();
            rId.playerControllerId = playerControllerId;
            rId.isLocalPlayer = conn == local;
            conn.players.Add(rId);
            Spawn(obj, conn);
        }

        internal static void ReplacePlayerForConnection(NetworkConnection conn, GameObject obj, short playerControllerId)
        {
            NetworkIdentity rOld = conn.players.Find(p => p.playerControllerId == playerControllerId);
            if (rOld != null) { rOld.isLocalPlayer = false; conn.players.Remove(rOld); }
            AddPlayerForConnection(conn, obj, playerControllerId);
        }

        static bool Spawn(GameObject obj, NetworkConnection owner)
        {
            NetworkIdentity rId = obj.GetComponent<NetworkIdentity>();
            if (!active || rId == null) return false;
            rId.connectionToClient = owner;
            if (rId.m_IsServer) return true;
            rId.m_IsServer = true;
            rId.netId = new NetworkInstanceId(++s_NextId);
            s_Spawned.Add(rId);
            // The host's client starts the object at once: there is no spawn message to wait for.
            foreach (NetworkBehaviour rBehaviour in obj.GetComponents<NetworkBehaviour>())
            {
                rBehaviour.m_SyncSnap = Snap(rBehaviour);
                rBehaviour.OnStartClient();
            }
            return true;
        }

        // Destroys every spawned object, as the client does when it stops.
        internal static void DestroyAll()
        {
            foreach (NetworkIdentity rId in s_Spawned) if (rId) Object.Destroy(rId.gameObject);
            s_Spawned.Clear();
            if (local != null) local.players.Clear();
        }

        internal static void Post(Action rAction) => s_Posted.Add(rAction);

        internal static void Loading(string strScene) { s_Loading = strScene; s_LoadTick = s_Tick; }

        static void Tick()
        {
            List<Action> rPosted = s_Posted;
            s_Posted = new List<Action>();
            foreach (Action rAction in rPosted) rAction();

            if (s_Loading != null && s_Tick > s_LoadTick && SceneManager.GetActiveScene().name == s_Loading)
            {
                s_Loading = null;
                if (active && NetworkManager.singleton) NetworkManager.singleton.SceneLoaded();
            }

            s_Spawned.RemoveAll(rId => !rId);
            foreach (NetworkIdentity rId in s_Spawned.ToArray())
                foreach (NetworkBehaviour rBehaviour in rId.GetComponents<NetworkBehaviour>())
                    CallHooks(rBehaviour);
            s_Tick++;
        }

        static (FieldInfo, MethodInfo)[] SyncVars(Type rType)
        {
            if (s_SyncVars.TryGetValue(rType, out var rVars)) return rVars;
            List<(FieldInfo, MethodInfo)> rList = new List<(FieldInfo, MethodInfo)>();
            const BindingFlags eFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = rType; t != typeof(NetworkBehaviour); t = t.BaseType)
                foreach (FieldInfo rField in t.GetFields(eFlags))
                {
                    string strHook = rField.GetCustomAttribute<SyncVarAttribute>()?.hook;
                    if (string.IsNullOrEmpty(strHook)) continue;
                    MethodInfo rHook = null;
                    // A hook name with no matching one-parameter method leaves the hook null here,
                    // so the change goes by without a call. UNET's weaver rejects such a SyncVar
                    // at build time.
                    for (Type h = rType; rHook == null && h != null; h = h.BaseType)
                        rHook = Array.Find(h.GetMethods(eFlags), m => m.Name == strHook && m.GetParameters().Length == 1);
                    rList.Add((rField, rHook));
                }
            return s_SyncVars[rType] = rList.ToArray();
        }

        static object[] Snap(NetworkBehaviour rBehaviour) => Array.ConvertAll(SyncVars(rBehaviour.GetType()), v => v.Item1.GetValue(rBehaviour));

        // A client receiving a changed SyncVar calls its hook with the new value.
        static void CallHooks(NetworkBehaviour rBehaviour)
        {
            if (!rBehaviour) return;
            var rVars = SyncVars(rBehaviour.GetType());
            if (rVars.Length == 0) return;
            if (rBehaviour.m_SyncSnap == null) { rBehaviour.m_SyncSnap = Snap(rBehaviour); return; }
            for (int i = 0; i < rVars.Length; ++i)
            {
                object rValue = rVars[i].Item1.GetValue(rBehaviour);
                if (Equals(rValue, rBehaviour.m_SyncSnap[i])) continue;
                rBehaviour.m_SyncSnap[i] = rValue;
                // Hooks run here only from the frame hook, once per changed field with its latest
                // value. Several changes in one frame give one call, and the field already holds
                // the new value. On a UNET host, the generated setter calls the hook at once,
                // before the field is set.
                rVars[i].Item2?.Invoke(rBehaviour, new[] { rValue });
            }
        }
    }
}
