/*
 * Waits SplashTime seconds, then fades to the scene named UI.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
    public float SplashTime = 1;

    void Start()
    {
        Invoke("LoadUI", SplashTime);
    }

    void LoadUI()
    {
        AutoFade.LoadScene("UI", 0.5F, 0.5F, Color.black);
    }
}
