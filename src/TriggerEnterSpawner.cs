using UnityEngine;

/// <summary>
/// While a collider stays in this trigger, counts FirstInstance down and spawns objects from Obj
/// whenever it falls below zero, then waits RepeatInstance before the next spawn.
/// </summary>
public class TriggerEnterSpawner : MonoBehaviour {

	public GameObject[] Obj;
	public bool Randomize;
	public float FirstInstance;
	[Range(2.0f,10.0f)]
	public float RepeatInstance = 2.0f;

	void OnTriggerStay2D (Collider2D C) {

			FirstInstance -= Time.deltaTime;

			if ( FirstInstance < 0 ) {

				if (!Randomize) {
					for (int i = 0; i < Obj.Length; i++) {
						// GetComponentInChildren checks this object first, so this is the
						// spawner's own transform.
						Instantiate (Obj [i], GetComponentInChildren<Transform> ().position, GetComponentInChildren<Transform> ().localRotation);
					}
				} else {
					Instantiate (Obj [Random.Range (0, Obj.Length)], GetComponentInChildren<Transform> ().position, GetComponentInChildren<Transform> ().localRotation);
				}

				// Staying collider rates add up, since each one advances the countdown every
				// physics step.
				FirstInstance = RepeatInstance;
			}


	}
}
