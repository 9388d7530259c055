/*
 * Removes this component on Awake. ExecuteInEditMode makes Awake run in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TileManager : MonoBehaviour
{
	void Awake ()
	{
		Destroy (this);
	}

}
