// Stand-in for UNET's matchmaker client (NetworkMatch, its responses, NetworkID). The
// service is a table in this process with no other players: it lists the matches still open, and
// answers each request on the next frame, as a web request would, unless the manager has stopped it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong { }
}

namespace UnityEngine.Networking.Match
{
    public class BasicResponse { public bool success; }

    public class CreateMatchResponse : BasicResponse { public NetworkID networkId; }

    public class JoinMatchResponse : BasicResponse { }

    public class ListMatchResponse : BasicResponse { public List<MatchDesc> matches; }

    public class MatchDesc { public NetworkID networkId; public string name; public int maxSize; public int currentSize; }

    public class NetworkMatch : MonoBehaviour
    {
        public delegate void ResponseDelegate<T>(T response);
        internal static readonly Dictionary<NetworkID, MatchDesc> s_Matches = new Dictionary<NetworkID, MatchDesc>();
        static ulong s_ulNextId;

        void Answer<T>(ResponseDelegate<T> callback, T rResponse, System.Action rOnService = null) =>
            NetworkServer.Post(() => { if (!this || GetComponent<NetworkManager>().matchMaker != this) return; rOnService?.Invoke(); callback(rResponse); });

        public void CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, ResponseDelegate<CreateMatchResponse> callback)
        {
            MatchDesc rMatch = new MatchDesc { networkId = (NetworkID)(++s_ulNextId), name = matchName, maxSize = (int)matchSize, currentSize = 1 };
            Answer(callback, new CreateMatchResponse { success = true, networkId = rMatch.networkId },
                () => s_Matches[rMatch.networkId] = rMatch);
        }

        public void ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, ResponseDelegate<ListMatchResponse> callback)
        {
            List<MatchDesc> rMatches = s_Matches.Values.Where(m => m.name.Contains(matchNameFilter ?? "")).ToList();
            ListMatchResponse rResponse = new ListMatchResponse { success = true, matches = rMatches.Skip(startPageNumber * resultPageSize).Take(resultPageSize).ToList() };
            Answer(callback, rResponse);
        }

        public void JoinMatch(NetworkID netId, string matchPassword, ResponseDelegate<JoinMatchResponse> callback)
        {
            // The password is not checked in this stub, and CreateMatch stores none, so any
            // password joins an open match. UNET's matchmaker refuses a wrong password.
            bool bOpen = s_Matches.TryGetValue(netId, out MatchDesc rMatch) && rMatch.currentSize < rMatch.maxSize;
            if (bOpen) rMatch.currentSize++;
            Answer(callback, new JoinMatchResponse { success = bOpen });
        }

        public void DestroyMatch(NetworkID netId, ResponseDelegate<BasicResponse> callback)
        {
            Answer(callback, new BasicResponse { success = s_Matches.Remove(netId) });
        }
    }
}
