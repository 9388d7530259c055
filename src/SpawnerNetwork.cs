/*
 * Sends an analytics event with the player's name, level and chosen character, then publishes the
 * spawn points read by OnServerAddPlayer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class SpawnerNetwork : MonoBehaviour {

	public static	Transform[] SpawnPoint;

	void Start()
	{
		Dictionary<string,object>dict = new Dictionary<string,object>();
		
		dict.Add("PlayerName",  Master.Data.master.PlayerName);
		dict.Add("LevelName", SceneManager.GetActiveScene().name);
		dict.Add("PlayerSelect",  Master.Data.master.GetPlayer().name);		
		Analytics.CustomEvent("PlayerSelectionMultiplayer", dict);
		

		// The result includes this object's own transform, so its position is a spawn point too.
		SpawnPoint = GetComponentsInChildren<Transform> ();

	}
}
