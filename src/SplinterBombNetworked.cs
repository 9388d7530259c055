/*
 * Explodes after ExplodeTime by hiding its sprite, handing Owner to the server and activating the
 * splinter object S. The whole bomb is removed at DestructTime.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SplinterBombNetworked : NetworkBehaviour {

	public Splinter S;
	public float ExplodeTime = 1.0f, DestructTime = 2.0f;
	public string Owner;

	// Use this for initialization
	void Start () {

		Invoke ("Explode", ExplodeTime);
		
		Destroy (gameObject, DestructTime);

	}

	void Explode () {

		GetComponent<SpriteRenderer> ().enabled = false;
		CmdSetOwner (Owner);
		S.gameObject.SetActive (true);


	}

	[Command]
	private void CmdSetOwner (string NewOwner) {
		// Expects the first child to hold the weapons that get the new Owner.
		EnvironmentalWeaponNetwork[] EW = transform.GetChild(0).GetComponentsInChildren<EnvironmentalWeaponNetwork> ();
		for (int i = 0; i < EW.Length; i++) {
			EW [i].Owner = NewOwner;
			Debug.Log (EW);
		}
	}
}
