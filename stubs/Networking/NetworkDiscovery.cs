// Stand-in for Unity's UNet (UnityEngine.Networking): LAN discovery. Every broadcasting NetworkDiscovery in
// the process is heard by every listening one, keyed by the sender's address as Unity writes it
// ("::ffff:" + IPv4). The one beside this machine's NetworkManager sends from this machine's address,
// 127.0.0.1; every other broadcaster stands for another machine on the LAN, with a loopback address of
// its own (127.0.0.2, 127.0.0.3, ...). Nothing is sent on any network.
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
        static int lastMachine = 1;

        public string broadcastData = "HELLO";
        [field: NonSerialized] public bool running { get; private set; }
        [field: NonSerialized] public bool isServer { get; private set; }
        [field: NonSerialized] public bool isClient { get; private set; }
        /// <summary>Null until listening; filled on StartAsClient and refreshed each frame.</summary>
        [field: NonSerialized] public Dictionary<string, NetworkBroadcastResult> broadcastsReceived { get; private set; }
        [NonSerialized] byte[] sent;
        [NonSerialized] string address;

        public bool Initialize() => true;

        /// <summary>Broadcasts broadcastData as it is now, as UTF-16 bytes.</summary>
        public bool StartAsServer()
        {
            if (running) return false;
            running = isServer = true;
            sent = Encoding.Unicode.GetBytes(broadcastData ?? "");
            address = GetComponent<NetworkManager>() ? Network.player.ipAddress : "127.0.0." + ++lastMachine;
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
                    var from = "::ffff:" + d.address;
                    broadcastsReceived[from] = new NetworkBroadcastResult { serverAddress = from, broadcastData = d.sent };
                }
        }

        /// <summary>Drops destroyed instances and refreshes every listener.</summary>
        internal static void Refresh()
        {
            Running.RemoveAll(d => d == null);
            foreach (var d in Running) if (d.isClient) d.Listen();
        }

        internal static void Clear()
        {
            Running.Clear();
            lastMachine = 1;
        }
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
