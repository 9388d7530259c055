// Stand-in for Unity's UNet (UnityEngine.Networking.Match): the online matchmaker, as a room list kept in
// this process. Every request answers at once.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong { Invalid = ulong.MaxValue }
}

namespace UnityEngine.Networking.Match
{
    public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

    public class MatchInfo
    {
        public NetworkID networkId;
    }

    public class MatchInfoSnapshot
    {
        public NetworkID networkId;
        public string name;
        public int currentSize, maxSize;
        internal MatchInfoSnapshot Copy() => (MatchInfoSnapshot)MemberwiseClone();
    }

    public class NetworkMatch : MonoBehaviour
    {
        static readonly List<MatchInfoSnapshot> Rooms = new List<MatchInfoSnapshot>();
        static ulong lastId;

        /// <summary>Adds a room with one player in it.</summary>
        public void CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress,
            string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            var room = new MatchInfoSnapshot { networkId = (NetworkID)(++lastId), name = matchName, currentSize = 1, maxSize = (int)matchSize };
            Rooms.Add(room);
            callback?.Invoke(true, "", new MatchInfo { networkId = room.networkId });
        }

        /// <summary>Copies of the rooms whose names contain the filter, a page at a time.</summary>
        public void ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults,
            int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback) =>
            callback?.Invoke(true, "", Rooms.Where(r => (r.name ?? "").Contains(matchNameFilter ?? ""))
                .Skip(startPageNumber * resultPageSize).Take(resultPageSize).Select(r => r.Copy()).ToList());

        /// <summary>Takes a place in the room; fails for an unknown id or a full room.</summary>
        public void JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress,
            int eloScoreTarget, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            var room = Rooms.Find(r => r.networkId == netId);
            if (room == null || room.currentSize >= room.maxSize) { callback?.Invoke(false, room == null ? "Match not found" : "Match full", null); return; }
            room.currentSize++;
            callback?.Invoke(true, "", new MatchInfo { networkId = netId });
        }

        internal static void Clear()
        {
            Rooms.Clear();
            lastId = 0;
        }
    }
}
