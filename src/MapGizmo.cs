/*
 * Removes this component on Awake and leaves its GameObject in place.
 */
using UnityEngine;

public class MapGizmo : MonoBehaviour {
	void Awake(){
		Destroy (this);
	}
}
