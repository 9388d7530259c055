/*
 * Hosts and joins LAN games and spawns the character each player chose. Hosting starts a discovery
 * broadcast carrying the room name from SetRoomName. On a scene change the client sends a
 * NetworkMessage with its prefab index and name. OnServerAddPlayer reads it and spawns that prefab
 * at a random SpawnerNetwork point. It then records the player in Master.Data.PlayerList and binds
 * it to the connection.
 */
using UnityEngine;

using UnityEngine.Networking;

using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;


public class CustomNetworkManager : NetworkManager {
	public int id;
	public uint GameTime;
	public bool BroadcastAsServer;
	public NetworkDiscovery discovery;


	public void SetRoomName(string Name)
	{
		discovery.broadcastData = Name;
	}
	public void SetGameTime(string time)
	{
		// Throws on text that is not a non-negative whole number, such as an empty field.
		GameTime = uint.Parse(time);
	}
	////////////////////////////////////////////////////////////////

	public override void OnStartHost()
	{
		// A discovery instance that is still running is stopped before Initialize and
		// StartAsServer reuse it.
		if(discovery.running)
			discovery.StopBroadcast();
		discovery.Initialize();
		discovery.StartAsServer();
	}



	public override void OnStartClient (NetworkClient client)
	{
	}
	public override void OnStopClient ()
	{
		if(discovery.running)
			discovery.StopBroadcast();
	}

	public void StoptheBroadcast()
	{
		if(discovery.running)
			discovery.StopBroadcast();
	}

	///////////////////////////////////////////////////////////////

	public class NetworkMessage : MessageBase
	{
		public int chosen;
		public string PlayerName;

		public override void Serialize(NetworkWriter writer)
		{
			// Written as a packed unsigned number that Deserialize casts back, so the write order
			// here must match the read order there.
			writer.WritePackedUInt32((uint)chosen);
			writer.Write (PlayerName);
		}

		public override void Deserialize(NetworkReader reader)
		{
			chosen = (int)reader.ReadPackedUInt32();
			PlayerName = reader.ReadString();
		}

	}

	public override void OnServerAddPlayer(NetworkConnection conn, short pid, NetworkReader extramessage)
	{

		NetworkMessage Msg = extramessage.ReadMessage<NetworkMessage>();
		GameObject[] P = singleton.spawnPrefabs.ToArray();
		// An index outside spawnPrefabs drops the request, so the connection gets no player.
		if (Msg.chosen < 0 || Msg.chosen >= P.Length)
			return;
		GameObject player = GameObject.Instantiate(
			P[Msg.chosen],
			SpawnerNetwork.SpawnPoint[Random.Range(0,SpawnerNetwork.SpawnPoint.Length)].position,
			Quaternion.identity
		);
		Master.Data.PlayerList[Master.Data.PlayerListSize++] = player.GetComponent<CharacterMovementNetwork> ();


		// The post-increment keeps ids unique even for equal names: with id 3 and name "Red" the
		// player gets "3Red" and the counter becomes 4.
		player.GetComponent<CharacterMovementNetwork>().id = id++ + Msg.PlayerName;

		NetworkServer.AddPlayerForConnection(conn, player, pid);

		Social.ReportProgress ("YOUR_ACHIEVEMENT_ID", 100, success => {
		});
	}

	public override void OnClientSceneChanged(NetworkConnection conn)
	{
		NetworkMessage Msg = new NetworkMessage();
		Msg.chosen = Master.Data.master.CurrentPlayer;
		Msg.PlayerName = Master.Data.master.PlayerName;
		ClientScene.AddPlayer(conn,0,Msg);
	}
}
