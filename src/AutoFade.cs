/*
 * Keeps one persistent full-screen overlay that fades around scene loads, plus a pool of six
 * message labels, all reached through static members. The first instance survives scene loads, and
 * later copies destroy their Parent. Start fades the overlay from opaque to clear; LoadScene
 * raises it to opaque, loads the named scene, then lowers it again. The static methods depend on
 * Start having set Overlay and MessageBox.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AutoFade : MonoBehaviour {

	private static Image Overlay;

	private static bool Fade;

	private static bool FadeIn;

	private static bool FadeOut;

	private static float FInVel;

	private static float FOutVel;

	private static float MaxAlpha = 255;

    private static float alpha;

    private static string LevelName;

	public static bool created;

	public Transform Parent;

	private static Text[] MessageBox;

	private static int CurrentPool;

	// Use this for initialization
	void Awake(){
		if (!created) {
			// this is the first instance - make it persist
			DontDestroyOnLoad (this.Parent);
			created = true;
		} else {
			// this must be a duplicate from a scene reload - DESTROY!
			Destroy (this.Parent.gameObject);
		}

	}

	void Start () {

		alpha = MaxAlpha;
		// 255 × 2 per second clears the full 255 of alpha in 0.5 s.
		FInVel = 2 * MaxAlpha;

		CurrentPool = 0;

		MessageBox = GetComponentsInChildren<Text> ();
        Overlay = GetComponent<Image>();
		Fade = true;
		FadeOut = true;
    }

    public static void LoadScene(string LevelName, float aFadeOutTime, float aFadeInTime,Color aColor)
    {
		MaxAlpha = 255;
		// Rates are alpha units per second; an aFadeOutTime of 2 gives 127.5/s, about 2 s to reach
		// opaque, starting from whatever alpha is current.
		FOutVel = MaxAlpha / aFadeOutTime;
		FInVel = MaxAlpha / aFadeInTime;
		Overlay.color = aColor;

        Fade = true;
        FadeIn = true;
        FadeOut = false;

        AutoFade.LevelName = LevelName;
    }

	// Update is called once per frame
	void Update () {

        if (Fade)
        {
            if (FadeIn)
            {
				// FadeIn raises alpha at FOutVel, and the scene loads only once alpha reaches
				// MaxAlpha, so the switch happens behind a fully covered screen.
				if (alpha < MaxAlpha  && FadeIn)
                {
                    alpha += FOutVel * Time.deltaTime;
                }
                else
                {
                    FadeIn = false;
                    FadeOut = true;

                    if(LevelName != string.Empty)
                        SceneManager.LoadScene(LevelName);

                }
            }

            if (FadeOut)
            {
                if (alpha > 0 && FadeOut)
                {
                    alpha -= FInVel * Time.deltaTime;
                }
                else
                {
                    Fade = false;
                    FadeOut = false;
                }
            }


            Color c = Overlay.color;
			// Alpha can overshoot by one frame's step before the phase flips.
			c.a = alpha / MaxAlpha;
            Overlay.color = c;
        }
	}

	public static void ShowError(string S){
		// Labels are reused round-robin, so a seventh message overwrites the first; turning the
		// label off and on again re-enables it even if it was already showing.
		MessageBox[CurrentPool % 6].text = S;
		MessageBox [CurrentPool % 6].color = Color.red;
        MessageBox[CurrentPool % 6].gameObject.SetActive(false);
        MessageBox[CurrentPool++ % 6].gameObject.SetActive(true);

    }

    public static void ShowCustom(string S, Color color)
    {
        MessageBox[CurrentPool % 6].text = S;
        MessageBox[CurrentPool % 6].color = color;
        MessageBox[CurrentPool % 6].gameObject.SetActive(false);
        MessageBox[CurrentPool++ % 6].gameObject.SetActive(true);
    }

    public static void ShowMessage(string S)
    {
        MessageBox[CurrentPool % 6].text = S;
        MessageBox[CurrentPool % 6].color = Color.gray;
        MessageBox[CurrentPool % 6].gameObject.SetActive(false);
        MessageBox[CurrentPool++ % 6].gameObject.SetActive(true);
    }

    public static void ShowAchievement(string S)
    {
        MessageBox[CurrentPool % 6].text = S;
        MessageBox[CurrentPool % 6].color = Color.green;
        MessageBox[CurrentPool % 6].gameObject.SetActive(false);
        MessageBox[CurrentPool++ % 6].gameObject.SetActive(true);
    }
}
