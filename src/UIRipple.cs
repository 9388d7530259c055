using UnityEngine;
using UnityEngine.UI;

public class UIRipple : MonoBehaviour {

	public Color StartColor;
	public Color EndColor;
	public float Speed;
	public float MaxSize;

	/// <summary>
	/// Adds a child ripple at Offset with the current settings; Ripple grows, fades and removes it.
	/// </summary>
	public void CreateRipple (Vector2 Offset) {
		var G = new GameObject ("Ripple");
		G.AddComponent<Image> ();
		G.transform.SetParent (transform, false);
		G.transform.localPosition = Offset;
		var R = G.AddComponent<Ripple> ();
		R.StartColor = StartColor;
		R.EndColor = EndColor;
		R.Speed = Speed;
		R.MaxSize = MaxSize;
	}
}
