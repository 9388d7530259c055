/*
 * Startup loader. Awake activates Play Games, and Start attempts sign-in; when sign-in finishes,
 * whether it succeeded or not, scene index 1 loads asynchronously while a slider and percentage
 * text show progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    public Slider LoadingSlider;
    public Text Percentage;

    private void Awake()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    void Start()
    {
        UnityEngine.Social.localUser.Authenticate((bool success) => {
            StartCoroutine(LoadAsynchronously(1));
        });
    }

    public void LoadLevel(int sceneIndex)
    {
        StartCoroutine(LoadAsynchronously(sceneIndex));
    }

    IEnumerator LoadAsynchronously(int sceneIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);

        while (!operation.isDone)
        {
            // Unity reports load progress up to 0.9 before activation, so adding 0.1 makes 0.9
            // show a full bar and "100%".
            LoadingSlider.value = operation.progress + 0.1F;
            Percentage.text = (int)((operation.progress + 0.1F) * 100) + "%";
            yield return null;
        }
    }
}
