/*
 * Destroys its whole GameObject on Awake. ExecuteInEditMode makes Awake run in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SwitchSetter : MonoBehaviour {

	void Awake(){
		Destroy (gameObject);
	}
}
