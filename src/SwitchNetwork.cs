/*
 * Once anything enters its trigger, the switch breaks its linked DestructibleNetwork objects one
 * at a time, one every Intervals seconds. It then shows the AfterComplete sprite and removes this
 * component. A LineRenderer draws from the switch to each target, and its colours show progress.
 */
using UnityEngine;

public class SwitchNetwork : MonoBehaviour {

	public DestructibleNetwork[] ActionObj;

	public float Intervals = 0.5f;
	float CurInterval = 0;
	public Sprite AfterComplete;

	bool enab = false;
	int count = 0;

	float PerUnitCount;

	LineRenderer Line;
	// Use this for initialization
	void Start () {
		init();
	}

	public void init()
	{
		PerUnitCount = ActionObj.Length;
		count = 0;
		enab  = false;

		Line = GetComponent<LineRenderer> ();
		Line.positionCount = (ActionObj.Length + 1);
		Line.sortingLayerName = "UI";
		Line.SetPosition (0, transform.position);
		for (int i = 0; i < ActionObj.Length; i++) {
			Line.SetPosition(i+1, ActionObj [i].transform.position);
		}
	}
	void Update () {
		
		for (int i = 0; i < ActionObj.Length; i++) {
			if (ActionObj [i] != null)
				Line.SetPosition(i+1, ActionObj [i].transform.position);
		}
		if (enab) 
		{
			if (count >= ActionObj.Length)
			{
				gameObject.GetComponent<SpriteRenderer>().sprite =  AfterComplete;
				Destroy(this);
					
			}
			CurInterval += Time.deltaTime;
			if(CurInterval > Intervals)
			{
				ShowTimer();
				if(ActionObj[count] != null)
					ActionObj[count++].SelfDestruct(10000f);
				else
					count ++;
				CurInterval = 0;
			}
		}
	}

	void ShowTimer()
	{
		Gradient ChargeDuration = new Gradient ();
		GradientColorKey[] colors = new GradientColorKey[8];
		for (int i = 0; i < 8; i++) {
			colors [i].time = i / 7f;
			// Keys up to count/(targets-1)*8 turn grey and the rest red: with 4 targets and count
			// 1 that is about 2.67, so keys 0 to 2 are grey.
			if (i <=  ((count / (PerUnitCount - 1)) * 8)) {
				colors [i].color = Color.grey;
			} else {
				colors [i].color = Color.red;
			}
		}

		GradientAlphaKey[] alphaKey;
		alphaKey = new GradientAlphaKey[2];
		alphaKey [0].alpha = 1.0f;
		alphaKey [0].time = 0.0f;
		alphaKey [1].alpha = 1.0f;
		alphaKey [1].time = 1.0f;

		ChargeDuration.SetKeys (colors, alphaKey);
		Line.colorGradient = ChargeDuration;
	}

	void OnTriggerEnter2D(Collider2D Obj)
	{
		enab = true;
	}
}
