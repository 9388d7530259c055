/*
 * Shows the energy bars and the time text each frame, and refills energy on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetEnergy : MonoBehaviour {

	public Text text;

	public string msg = "You Loose Your Energy Every Time You Die,\n Time Left : ";
	Image[] Bars;

	void Start () {
		Bars = GetComponentsInChildren<Image> ();		
	}
	
	void Update () {
		// Bar i shows while energy is at least i. Index 0 is skipped.
		for (int i = 1; i < Bars.Length; i++) {
			Bars [i].enabled = Master.Data.master.GetEnergy () >= i;
		}
		// GetTime is in milliseconds. 150000 shows "2 min", and 45000 shows "45sec".
		text.text = msg + (Master.Data.master.GetTime () / (60000) > 0 ? Master.Data.master.GetTime () / (60000) + " min" : Master.Data.master.GetTime () / 1000 % 60 + "sec");
	}

	void SetText(){
	}

	public void Refill(){
		Master.Data.master.RechargeEnergy ();
	}
}
