/*
 * Runs the match countdown. Only the server ticks it, once a second, and pushes each value to
 * clients by RPC. Clients update the clock text, start the end animation and show the leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class NetworkTimer : NetworkBehaviour {

	int TimeLeft ;
	public Text T;
	InGameNetworkUI LeaderBoard;
	bool Shown = false;

	public Animator Indicator;

	void Awake(){
	}

	void Start(){
		LeaderBoard = FindObjectOfType<InGameNetworkUI> ();
		// The game time is truncated to whole seconds.
		TimeLeft = (int)FindObjectOfType<CustomNetworkManager>().GameTime;
		GetComponent<RectTransform>().localPosition = new Vector3 (0, 0, 0);
		if (isServer)
			InvokeRepeating ("TimerCount", 0, 1);
	}

	/// <summary>
	/// With a GameTime of 60, the first tick sends 59. The leaderboard shows when the count reaches
	/// -1. Disconnect happens at -5, four ticks after that.
	/// </summary>
	void TimerCount(){
		TimeLeft--;
		RpcSetTime (TimeLeft);
		// From 9 downward, the indicator's "End" flag is set on every tick.
		if (TimeLeft < 10)
			RpcSetIndicator ();
		if (TimeLeft < 0) {
			RpcShowLeaderboard ();
		}
		if (TimeLeft <= -5) {
			LeaderBoard.Disconnect ();
		}
	}

	[ClientRpc]
	void RpcSetIndicator(){
		Indicator.SetBool ("End", true);
	}

	[ClientRpc]
	void RpcSetTime(int Seconds){
		// For example, 125 is shown as "02:05"; past zero the clock stays at "00:00".
		if (Seconds < 0)
			Seconds = 0;
		T.text = (Seconds / 60).ToString ("00") + ":" + (Seconds % 60).ToString ("00");
	}

	[ClientRpc]
	void RpcShowLeaderboard(){
		// Repeated RPCs after time-out are ignored, so the board is not toggled shut.
		if (Shown)
			return;
		LeaderBoard.ShowScores ("Game Over");
		Shown = true;

	}
}
