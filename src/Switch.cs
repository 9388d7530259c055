/*
 * A switch that destroys its linked Destructible objects one at a time. init draws a line from the
 * switch to each target. Any 2D trigger entry starts the sequence, and then every Intervals
 * seconds the line gradient is redrawn and the next target self-destructs. Once all targets are
 * processed it plays its sound, shows the AfterComplete sprite and removes this component after
 * one second.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    public Destructible[] ActionObj;
    public Sprite AfterComplete;

    public float Intervals = 0.5F;
    private float CurInterval;

    bool enab;
    int count;

    LineRenderer Line;
    float PerUnitCount; 

    void Start()
    {
        init();
    }

    public void init()
    {
        PerUnitCount = ActionObj.Length;
        count = 0;
        enab = false;
        Line = GetComponent<LineRenderer>();
        // One point for the switch plus one per target, matching SetPosition indices 0 to Length.
        Line.positionCount = ActionObj.Length + 1;
        Line.sortingLayerName = "UI";
        Line.SetPosition(0, transform.position);
        for(int i=0;i<ActionObj.Length;i++)
        {
            Line.SetPosition(i+1, ActionObj[i].transform.position);
        }
    }

	void Update ()
    {
		if(enab)
        {
            if (count >= ActionObj.Length)
            {
                GetComponent<AudioSource>().Play();
                gameObject.GetComponent<SpriteRenderer>().sprite = AfterComplete;
                enab = false;
                Destroy(this, 1F);
            }
            CurInterval += Time.deltaTime;
            if (CurInterval > Intervals)
            {
                ShowTimer();
                // Targets already destroyed compare equal to null; they are skipped but still
                // counted.
                if (ActionObj[count] != null)
                {
                    ActionObj[count++].SelfDestruct(10000F);
                }
                else
                {
                    count++;
                }
                CurInterval = 0;
            }
        }
	}

    void ShowTimer()
    {
        Gradient gradient = new Gradient();

        GradientColorKey[] colorKey = new GradientColorKey[8];
        for (int i=0;i<8;i++)
        {
            colorKey[i].time = i / 7f;
            // Keys at or below count / (targets - 1) * 8 turn grey and the rest red: with 5
            // targets and count 2, 2 / 4 * 8 = 4, so keys 0 to 4 are grey.
            if (i <= ((count / (PerUnitCount-1)) * 8))
            {
                colorKey[i].color = Color.grey;
            }
            else
            {
                colorKey[i].color = Color.red;
            }
        }
        // Populate the alpha  keys at relative time 0 and 1  (0 and 100%)
        GradientAlphaKey[] alphaKey;
        alphaKey = new GradientAlphaKey[2];
        alphaKey[0].alpha = 1.0f;
        alphaKey[0].time = 0.0f;
        alphaKey[1].alpha = 1.0f;
        alphaKey[1].time = 1.0f;

        gradient.SetKeys(colorKey, alphaKey);
        Line.colorGradient = gradient;
    }

    private void OnTriggerEnter2D(Collider2D Obj)
    {
        // Any collider entering the trigger starts the sequence; nothing here filters by object.
        enab = true;
        GetComponent<AudioSource>().Play();
    }
}
