/*
 * Drives the in-match HUD. A health slider eases toward the linked player's health. Escape or the
 * timer toggles a scoreboard of all objects tagged "Player", sorted by kills. Scoreboard rows are
 * pooled: rows are created only when more players exist than before and are reused after that.
 * Disconnect stops the network session.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
using GooglePlayGames;

public class InGameNetworkUI : NetworkBehaviour
{
	public CharacterMovementNetwork Player;
	public Slider HealthBar;
	public Button ResumeBtn;

	public GameObject PlayerElement;
	public GameObject DisplayArea;
	public Transform ParentOfPlayerElement;
	/// <summary>
	/// The row pool holds up to 30 entries, and PlayerElementISize counts how many have been
	/// created.
	/// </summary>
	GameObject[] PlayerElementI = new GameObject[30];
	int PlayerElementISize = 0;

	public float Smoothness = 1;

	public Text LBMessage;

	void Awake ()
	{
	}

	void Update ()
	{
		if (Player != null) {
			// The slider moves a share of the gap each frame instead of jumping straight to the
			// value.
			HealthBar.value = Mathf.Lerp (HealthBar.value, Player.Health, Smoothness * Time.deltaTime);
		}
		if (Input.GetKeyUp (KeyCode.Escape)) {
			ShowScores ();
		}
	}

	public void ShowScores (string Message)
	{
		LBMessage.text = Message;
		// Each call flips visibility, so calling twice hides the board again.
		DisplayArea.SetActive (!DisplayArea.activeSelf);
		GameObject[] Players = GameObject.FindGameObjectsWithTag ("Player");
		// The sort is ascending, so the player with the fewest kills takes the first row.
		Array.Sort (Players, delegate(GameObject a, GameObject b) {
			if (a.GetComponent<CharacterMovementNetwork> ().Kills > b.GetComponent<CharacterMovementNetwork> ().Kills)
				return 1;
			else if (a.GetComponent<CharacterMovementNetwork> ().Kills < b.GetComponent<CharacterMovementNetwork> ().Kills)
				return -1;
			else
				return 0;
		});
		for (int i = 0; i < Players.Length; i++) {
			// A new row is created only when i reaches the number already created.
			if (PlayerElementISize <= i) {
				PlayerElementI [i] = Instantiate (PlayerElement);
				PlayerElementI [i].transform.SetParent (ParentOfPlayerElement);
				PlayerElementISize++;
			}
			PlayerElementI [i].SetActive (true);
			// The player's id goes in the name column, and the kill count goes in as text.
			PlayerElementI [i].GetComponent<PlayerElement> ().SetElement (Players [i].GetComponent<CharacterMovementNetwork> ().id, Players [i].GetComponent<CharacterMovementNetwork> ().Kills + "");
		}
		// Rows left from players who have gone are hidden.
		for (int i = Players.Length; i < PlayerElementISize; i++)
			PlayerElementI [i].SetActive (false);
	}

	/// <summary>
	/// Does the same as the overload above but leaves the message text as it is.
	/// </summary>
	public void ShowScores ()
	{
		DisplayArea.SetActive (!DisplayArea.activeSelf);
		GameObject[] Players = GameObject.FindGameObjectsWithTag ("Player");
		Array.Sort (Players, delegate(GameObject a, GameObject b) {
			if (a.GetComponent<CharacterMovementNetwork> ().Kills > b.GetComponent<CharacterMovementNetwork> ().Kills)
				return 1;
			else if (a.GetComponent<CharacterMovementNetwork> ().Kills < b.GetComponent<CharacterMovementNetwork> ().Kills)
				return -1;
			else
				return 0;
		});
		for (int i = 0; i < Players.Length; i++) {
			if (PlayerElementISize <= i) {
				PlayerElementI [i] = Instantiate (PlayerElement);
				PlayerElementI [i].transform.SetParent (ParentOfPlayerElement);
				PlayerElementISize++;
			}
			PlayerElementI [i].SetActive (true);
			PlayerElementI [i].GetComponent<PlayerElement> ().SetElement (Players [i].GetComponent<CharacterMovementNetwork> ().id, Players [i].GetComponent<CharacterMovementNetwork> ().Kills + "");
		}
		// Rows left from players who have gone are hidden.
		for (int i = Players.Length; i < PlayerElementISize; i++)
			PlayerElementI [i].SetActive (false);
	}

	public void Disconnect ()
	{
		// Every branch calls StopHost on the CustomNetworkManager.
		if (isClient && isServer)
			FindObjectOfType<CustomNetworkManager> ().StopHost ();
		else if (isClient)
			FindObjectOfType<CustomNetworkManager> ().StopHost ();
		else if (isServer) 
			FindObjectOfType<CustomNetworkManager> ().StopHost ();
	}
}
