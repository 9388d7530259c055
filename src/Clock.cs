/*
 * Drives a cooldown dial for the "Bomb1" button: pressing it while the Image is full, the game is
 * unpaused and, in networked play, the local player is alive empties the fill, which then refills
 * over ClockTime seconds while the child Text shows the whole seconds left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class Clock : MonoBehaviour {

	public float ClockTime = 10f;
	public bool Networked;
	private Image ClockImage;
	private Text TimeDisplay;
	private InGameNetworkUI UI;

	// Use this for initialization
	void Start () {
		TimeDisplay = GetComponentInChildren<Text> ();
		ClockImage = GetComponent<Image> ();
	}
		
	// Update is called once per frame
	void Update () {

		bool PullOff = true;

		if (Networked) {
			if (UI == null) {
				UI = FindObjectOfType<InGameNetworkUI> ();
			}

			// PullOff stays true until a player is found, so a missing UI or Player never blocks
			// firing.
			if (UI != null && UI.Player != null) {
				if (UI.Player.Health > 0) {
					PullOff = true;
				} else {
					PullOff = false;
				}
			}
		}

		// Equality with 1 works because Image clamps fillAmount to 0..1 while it refills.
		if (CrossPlatformInputManager.GetButton ("Bomb1") && ClockImage.fillAmount == 1f && Time.timeScale == 1.0f && PullOff) {
			ClockImage.fillAmount = 0f;
		} else {
			ClockImage.fillAmount += Time.deltaTime / ClockTime;
		}
		// With ClockTime 10 and fill 0.35 this gives 10 - 3.5 = 6.5, cast down to "6".
		TimeDisplay.text = "" + (int)((ClockTime - (ClockImage.fillAmount * ClockTime)));
	}

}
