using System;
using UnityEngine;

/// <summary>
/// Persistent profile: player name, chosen fighter, kills and energy, kept in PlayerPrefs.
/// </summary>
public class Master : MonoBehaviour {

	public struct Data { public static Master master; public static CharacterMovementNetwork[] PlayerList = new CharacterMovementNetwork[30]; public static int PlayerListSize; }

	/// <summary>
	/// Single-player fighter prefabs; the network twins sit at the same index in spawnPrefabs.
	/// </summary>
	public GameObject[] Players;
	public int[] KillsToUnlock;
	public int CurrentPlayer;
	public int UnlockedMaps;
	public string PlayerName;

	public int MaxEnergy = 5;
	/// <summary>
	/// Minutes from the first point spent until the energy can be refilled.
	/// </summary>
	public float RechargeMinutes = 30;

	int Kills;
	int Energy;
	long RechargeEnd;

	void Awake () {
		if (Data.master == null) {
			Data.master = this;
			DontDestroyOnLoad (gameObject);
			Load ();
		} else {
			Destroy (gameObject);
		}
	}

	void Load () {
		PlayerName = PlayerPrefs.GetString ("PlayerName", PlayerName);
		CurrentPlayer = PlayerPrefs.GetInt ("CurrentPlayer", CurrentPlayer);
		Kills = PlayerPrefs.GetInt ("Kills", 0);
		Energy = PlayerPrefs.GetInt ("Energy", MaxEnergy);
		RechargeEnd = long.Parse (PlayerPrefs.GetString ("RechargeEnd", "0"));
	}

	void Save () {
		PlayerPrefs.SetString ("PlayerName", PlayerName);
		PlayerPrefs.SetInt ("CurrentPlayer", CurrentPlayer);
		PlayerPrefs.SetInt ("Kills", Kills);
		PlayerPrefs.SetInt ("Energy", Energy);
		PlayerPrefs.SetString ("RechargeEnd", RechargeEnd.ToString ());
		PlayerPrefs.Save ();
	}

	public GameObject GetPlayer () {
		return Players [CurrentPlayer];
	}

	public void SetCurrentPlayer (int i) {
		// Wraps both ways: -1 gives the last fighter, Players.Length the first.
		CurrentPlayer = (i + Players.Length) % Players.Length;
		Save ();
	}

	/// <summary>
	/// Kills fighter i still needs; zero or below means it is playable.
	/// </summary>
	public int UnlockStatus (int i) {
		return KillsToUnlock [i] - Kills;
	}

	public void IncrementKill () {
		Kills++;
		Save ();
	}

	public void SetPlayerName (string Name) {
		PlayerName = Name;
		Save ();
	}

	public int GetEnergy () {
		return Energy;
	}

	public void UseEnergy () {
		if (Energy <= 0)
			return;
		// Spending from full starts the clock, on real time so it runs while the game is closed.
		if (Energy == MaxEnergy)
			RechargeEnd = DateTime.UtcNow.AddMinutes (RechargeMinutes).Ticks;
		Energy--;
		Save ();
	}

	/// <summary>
	/// Milliseconds left on the recharge clock; 0 when none runs or it has run out.
	/// </summary>
	public long GetTime () {
		long left = (RechargeEnd - DateTime.UtcNow.Ticks) / TimeSpan.TicksPerMillisecond;
		return left > 0 ? left : 0;
	}

	/// <summary>
	/// Fills the energy once the clock has run out; before that does nothing.
	/// </summary>
	public void RechargeEnergy () {
		if (GetTime () > 0)
			return;
		Energy = MaxEnergy;
		RechargeEnd = 0;
		Save ();
	}
}
