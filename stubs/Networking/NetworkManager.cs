// Stand-in for Unity's UNet (UnityEngine.Networking): the network manager, server, client, connections and
// messages. One process holds one game world: host and clients share it, and nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Headless;
using UnityEngine.Networking.Match;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public string networkAddress = "localhost";
        public string onlineScene = "", offlineScene = "";
        public List<GameObject> spawnPrefabs = new List<GameObject>();
        public NetworkClient client;
        public NetworkMatch matchMaker;
        [NonSerialized] bool awaitingScene, sceneReady;

        /// <summary>The first manager is the singleton and outlives scene loads; a later copy removes itself.</summary>
        void Awake()
        {
            if (singleton != null && singleton != this) { Destroy(gameObject); return; }
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public void StartMatchMaker() => matchMaker = GetComponent<NetworkMatch>() ?? gameObject.AddComponent<NetworkMatch>();

        /// <summary>Server, OnStartHost, local client (OnStartClient), onlineScene; OnClientSceneChanged a frame after it loads.</summary>
        public NetworkClient StartHost()
        {
            NetworkServer.active = true;
            OnStartHost();
            return Connect();
        }

        /// <summary>The client half. The remote host at networkAddress is stood for by a server in this process.</summary>
        public NetworkClient StartClient()
        {
            NetworkServer.active = true;
            return Connect();
        }

        NetworkClient Connect()
        {
            NetworkClient.current = client = new NetworkClient { connection = new NetworkConnection() };
            OnStartClient(client);
            if (!string.IsNullOrEmpty(onlineScene)) { awaitingScene = true; SceneManager.LoadScene(onlineScene); }
            return client;
        }

        public void StopHost()
        {
            OnStopClient();
            NetworkServer.active = false;
            NetworkClient.current = client = null;
            awaitingScene = sceneReady = false;
            if (!string.IsNullOrEmpty(offlineScene)) SceneManager.LoadScene(offlineScene);
        }

        public virtual void OnStartHost() { }
        public virtual void OnStartClient(NetworkClient client) { }
        public virtual void OnStopClient() { }
        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId, NetworkReader extraMessageReader) { }
        public virtual void OnClientSceneChanged(NetworkConnection conn) { }
        public virtual void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo) { if (success) StartHost(); }
        public virtual void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo) { if (success) StartClient(); }

        internal static void SceneLoaded()
        {
            if (singleton != null && singleton.awaitingScene) { singleton.awaitingScene = false; singleton.sceneReady = true; }
        }

        /// <summary>On the AfterUpdate after the online scene's load, when its Starts (SpawnerNetwork's) have run.</summary>
        internal static void AfterSceneLoaded()
        {
            var m = singleton;
            if (m == null || !m.sceneReady) return;
            m.sceneReady = false;
            if (m.client != null) m.OnClientSceneChanged(m.client.connection);
        }

        internal static void Reset()
        {
            singleton = null;
            NetworkServer.active = false;
            NetworkClient.current = null;
        }
    }

    public static class NetworkServer
    {
        public static bool active { get; internal set; }

        /// <summary>The object is already in the one shared world: nothing to do.</summary>
        public static void Spawn(GameObject obj) { }

        /// <summary>The one shared world holds the only copy: destroying it removes it everywhere.</summary>
        public static void Destroy(GameObject obj) => Object.Destroy(obj);

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            conn.players.Add(player);
            return true;
        }
    }

    public class NetworkClient
    {
        internal static NetworkClient current;
        public static bool active => current != null;
        public NetworkConnection connection { get; internal set; }
    }

    /// <summary>A client's link to the server; `new NetworkConnection()` stands for another machine's client.</summary>
    public class NetworkConnection
    {
        internal readonly List<GameObject> players = new List<GameObject>();
    }

    public static class ClientScene
    {
        /// <summary>Serializes the message to bytes and hands them to the server's OnServerAddPlayer.</summary>
        public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId, MessageBase extraMessage)
        {
            var manager = NetworkManager.singleton;
            if (manager == null || !NetworkServer.active) return false;
            var writer = new NetworkWriter();
            extraMessage?.Serialize(writer);
            manager.OnServerAddPlayer(readyConn, playerControllerId, new NetworkReader(writer.ToArray()));
            return true;
        }
    }

    public abstract class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer) { }
        public virtual void Deserialize(NetworkReader reader) { }
    }

    /// <summary>Packed integers as LEB128; strings as a packed UTF-8 byte count and the bytes (null as "").</summary>
    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter writer;
        public NetworkWriter() { writer = new BinaryWriter(stream, Encoding.UTF8); }
        public void WritePackedUInt32(uint value) => writer.Write7BitEncodedInt(unchecked((int)value));
        public void Write(string value) => writer.Write(value ?? "");
        public byte[] ToArray() { writer.Flush(); return stream.ToArray(); }
    }

    /// <summary>Reads what NetworkWriter wrote; reading past the end throws EndOfStreamException.</summary>
    public class NetworkReader
    {
        readonly BinaryReader reader;
        public NetworkReader(byte[] buffer) { reader = new BinaryReader(new MemoryStream(buffer), Encoding.UTF8); }
        public uint ReadPackedUInt32() => unchecked((uint)reader.Read7BitEncodedInt());
        public string ReadString() => reader.ReadString();

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(this);
            return msg;
        }
    }

    static class NetworkLoop
    {
#pragma warning disable CA2255
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Init()
        {
            Engine.AfterUpdate += () =>
            {
                NetworkBehaviour.PollSyncVars();
                NetworkDiscovery.Refresh();
                NetworkManager.AfterSceneLoaded();
            };
            SceneManager.sceneLoaded += (scene, mode) => NetworkManager.SceneLoaded();
            Engine.OnReset += () =>
            {
                NetworkManager.Reset();
                NetworkBehaviour.ClearSnapshots();
                NetworkDiscovery.Clear();
                NetworkMatch.Clear();
            };
        }
    }
}
