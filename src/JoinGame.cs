/*
 * Fills a room list from the matchmaker and joins the room the player picks. Start makes sure the
 * manager has a matchmaker, then asks for the list. OnMatchList builds one item per room and gives
 * each item JoinRoom as its callback. JoinRoom passes the join answer on to the manager's
 * OnMatchJoined. ClearList empties the list before each request and on joining, and Pause makes
 * the button on this object non-interactable for five seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using System.Collections.Generic;

public class JoinGame : MonoBehaviour {
	[SerializeField]
	Text status;
	[SerializeField]
	GameObject roomListItemPrefab;
	[SerializeField]
	Transform roomListParent;
	Button B;
	NetworkManager networkManager;

	void Start () {
		B = GetComponent<Button> ();
		networkManager = NetworkManager.singleton;
		if (networkManager.matchMaker == null) {
			networkManager.StartMatchMaker ();
		}
		RefreshRoomList ();
	}

	public void RefreshRoomList()
	{
		ClearList ();
		// Shown before the request, so a quick answer is not overwritten.
		status.text = "Loading...";
		networkManager.matchMaker.ListMatches (0, 20, "", true, 0, 0, OnMatchList);
	}

	public void OnMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matchList)
	{
		status.text = "";
		if (!success || matchList == null) {
			status.text = "Couldn't get room list.";
			return;
		}
		// An empty list still reaches the loop below, which then adds no items.
		if (matchList.Count == 0) {
			status.text = "No rooms at the moment.";
		}
		foreach (MatchInfoSnapshot match in matchList) {
			GameObject obj = Instantiate (roomListItemPrefab);
			obj.transform.SetParent (roomListParent);
			obj.GetComponent<RoomListItem> ().Setup (match, JoinRoom);
		}
	}

	public void JoinRoom(MatchInfoSnapshot _match)
	{
		networkManager.matchMaker.JoinMatch (_match.networkId, "", "", "", 0, 0, networkManager.OnMatchJoined);
		ClearList ();
		status.text = "Joining...";
	}

	public void ClearList()
	{
		var RI = roomListParent.childCount;
		// Destroy is deferred to frame end, so indices stay valid inside the loop.
		for (int i = 0; i < RI; i++) {
			Destroy(roomListParent.GetChild(i).gameObject);
		}
	}

	public void Pause()
	{
		B.interactable = false;
		// Invoke finds the method by its name string, so renaming EnableButton stops the button
		// from being re-enabled, with no compile error.
		Invoke ("EnableButton", 5.0f);
	}

	void EnableButton()
	{
		B.interactable = true;
	}
}
