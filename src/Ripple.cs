/*
 * Animates one UI ripple: it starts at zero scale, opaque in StartColor, then each frame eases
 * toward MaxSize and a transparent EndColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ripple: MonoBehaviour {

	public float Speed;
	public float MaxSize;
	public Color StartColor;
	public Color EndColor;
	// Use this for initialization
	void Start () {
		transform.localScale = new Vector3(0,0,0);
		GetComponent<Image>().color = new Color(StartColor.r, StartColor.g, StartColor.b, 1);
	}
	
	// Update is called once per frame
	void Update () {

		transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(MaxSize, MaxSize, MaxSize), Time.deltaTime * Speed);
		GetComponent<Image>().color = Color.Lerp(GetComponent<Image>().color, new Color(EndColor.r, EndColor.g, EndColor.b, 0), Time.deltaTime * Speed);

		// Lerp never quite reaches MaxSize, so the ripple is destroyed at 99.5%.
		if (transform.localScale.x >= MaxSize * .995f)
			Destroy(gameObject);
	}
}
