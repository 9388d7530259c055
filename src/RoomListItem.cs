/*
 * Shows one match in the room list and joins it when clicked. Each join costs one unit of energy.
 * Without energy, an error is shown instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking.Match;

public class RoomListItem : MonoBehaviour {

	public delegate void JoinRoomDelegate(MatchInfoSnapshot _match);
	private JoinRoomDelegate joinRoomCallback;

	[SerializeField]
	private Text roomNameText;

	private MatchInfoSnapshot match;

	public void Setup(MatchInfoSnapshot _match, JoinRoomDelegate _joinRoomCallback){
		match = _match;
		joinRoomCallback = _joinRoomCallback;

		// For example, this gives "Noobs (2/6)".
		roomNameText.text = match.name + " (" + match.currentSize+"/"+match.maxSize +")";
	}

	public void JoinRoom(){
		if(Master.Data.master.GetEnergy() > 0){
			Master.Data.master.UseEnergy ();
			// The callback passed to Setup carries out the actual join.
			joinRoomCallback.Invoke (match);
		}
		else{
			AutoFade.ShowError("Not Enough Energy.");
		}
	}

}
