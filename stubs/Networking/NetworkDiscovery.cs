// Stand-in for Unity's UNet (UnityEngine.Networking): LAN discovery. Every broadcasting NetworkDiscovery in
// the process is heard by every listening one, keyed by the sender's address as Unity writes it
// ("::ffff:" + IPv4); this machine's address is 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public struct NetworkBroadcastResult
    {
        public string serverAddress;
        public byte[] broadcastData;
    }

    public class NetworkDiscovery : MonoBehaviour
    {
        static readonly List<NetworkDiscovery> Running = new List<NetworkDiscovery>();

        public string broadcastData = "HELLO";
        [field: NonSerialized] public bool running { get; private set; }
        [field: NonSerialized] public bool isServer { get; private set; }
        [field: NonSerialized] public bool isClient { get; private set; }
        /// <summary>Null until listening; filled on StartAsClient and refreshed each frame.</summary>
        [field: NonSerialized] public Dictionary<string, NetworkBroadcastResult> broadcastsReceived { get; private set; }
        [NonSerialized] byte[] sent;

        public bool Initialize() => true;

        /// <summary>Broadcasts broadcastData as it is now, as UTF-16 bytes.</summary>
        public bool StartAsServer()
        {
            if (running) return false;
            running = isServer = true;
            sent = Encoding.Unicode.GetBytes(broadcastData ?? "");
            Running.Add(this);
            return true;
        }

        public bool StartAsClient()
        {
            if (running) return false;
            running = isClient = true;
            broadcastsReceived = new Dictionary<string, NetworkBroadcastResult>();
            Running.Add(this);
            Listen();
            return true;
        }

        public void StopBroadcast()
        {
            if (!running) return;
            running = isServer = isClient = false;
            broadcastsReceived = null;
            Running.Remove(this);
        }

        void Listen()
        {
            broadcastsReceived.Clear();
            foreach (var d in Running)
                if (d.isServer)
                {
                    var from = "::ffff:" + Network.player.ipAddress;
                    broadcastsReceived[from] = new NetworkBroadcastResult { serverAddress = from, broadcastData = d.sent };
                }
        }

        /// <summary>Drops destroyed instances and refreshes every listener.</summary>
        internal static void Refresh()
        {
            Running.RemoveAll(d => d == null);
            foreach (var d in Running) if (d.isClient) d.Listen();
        }

        internal static void Clear() => Running.Clear();
    }
}

namespace UnityEngine
{
    public sealed class Network
    {
        public static NetworkPlayer player => new NetworkPlayer();
    }

    public struct NetworkPlayer
    {
        /// <summary>This machine's loopback address.</summary>
        public string ipAddress => "127.0.0.1";
    }
}
