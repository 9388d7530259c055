/*
 * Runs the in-game HUD. Each frame the health slider eases toward the player's health, and Escape
 * toggles a pause panel that freezes time. Once the player reference is gone, the same panel is
 * shown as game over with resume disabled. Restart and level loads set time scale back to 1 first,
 * so the fade is not left frozen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameUI : MonoBehaviour
{
    public CharacterMovement Player;

    public Slider HealthBar;

    public Button ResumeBtn;
    public GameObject PausePanel;
    public Text HeaderText;

    bool Pause, Resume;
    public float Smoothness = 1F;

    void Start()
    {
        if(Player==null)
        {
            // Falls back to the shared player when none is assigned; the bar's maximum is taken
            // from the starting health.
            Player = CharacterMovement.Data.PlayerMove;
        }
        HealthBar.maxValue = Player.Health;
    }

    void OnPause()
    {
        HeaderText.text = "Game Paused";
        PausePanel.SetActive(true);
        Time.timeScale = 0;
    }

    void OnResume()
    {
        PausePanel.SetActive(false);
        Time.timeScale = 1;
    }

    public void PauseSwitch()
    {
        Pause = !Pause;
        if (Pause)
        {
            OnPause();
        }
        else
        {
            OnResume();
        }
    }

    public void OnRestart()
    {
        Time.timeScale = 1;
        if (Master.Data.master.GetEnergy() != 0)
        {
            AutoFade.LoadScene(SceneManager.GetActiveScene().name, 0.5F, 0.5F, Color.black);
        }
        else
        {
            AutoFade.ShowError(" No Energy To RePlay ! ");
        }
    }

    public void OnLoadLevel(string LevelName)
    {
        OnResume();
        AutoFade.LoadScene(LevelName, 0.5F, 0.5F, Color.black);
    }

    void OnOver()
    {
        HeaderText.text = "Game Over\nYou Died!!";
        PausePanel.SetActive(true);
        ResumeBtn.interactable = false;
    }

    void Update()
    {
        if (Player != null)
        {
            // Each frame this closes a Smoothness * deltaTime fraction of the gap; while paused
            // deltaTime is 0, so the bar holds still.
            HealthBar.value = Mathf.Lerp(HealthBar.value, Player.Health, Smoothness * Time.deltaTime);
        }
        else
        {
            // A destroyed player compares equal to null in Unity, so this runs every frame after
            // death.
            OnOver();
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            PauseSwitch();
        }
    }
}
