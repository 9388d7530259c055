/*
 * Runs the main menu screen. On Start it restores time scale, finds the network manager, puts the
 * stored player name in every name field, shows unlocked map buttons and fills the character
 * display. Panels swap by triggering the new panel's enter animation and the current one's exit
 * animation, with a sound. Character browsing changes the current player on the shared Master data
 * and redraws either stats or the kills still needed. Scene loads check energy first, and the
 * multiplayer setters forward values to the CustomNetworkManager.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleAndroidNotifications;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class AnimationMaster : MonoBehaviour
{
    public Animateable CurrentPanel;
    public Master M;
    public Animator[] DispAnim;
    public Text[] DispText;
    public Button PlayButton;
    public Text PlayText;
    public InputField[] NameSpace;

    public GameObject[] Maps;

    AudioSource Source;
    public AudioClip ButtonClip, KeyClip, PanelClip;

    CustomNetworkManager CNM;

    void Start ()
    {
        // Restores normal speed, since InGameUI sets the scale to 0 while paused.
        Time.timeScale = 1F;

        CNM = FindObjectOfType<CustomNetworkManager>();

        Source = GetComponent<AudioSource>();
        // Any Inspector value in M is replaced by the shared Master instance.
        M = Master.Data.master;
        LoadAnimation();
        UnlockLevels();
        for (int i = 0; i < NameSpace.Length; i++)
        {
            NameSpace[i].text = Master.Data.master.PlayerName;
        }
    }

    public void SetName(string Name)
    {
        Master.Data.master.SetPlayerName(Name);
        for(int i=0;i<NameSpace.Length;i++)
        {
            NameSpace[i].text = Master.Data.master.PlayerName;
        }
    }

    public void UnlockLevels()
    {
        // The <= makes UnlockedMaps an index: with UnlockedMaps 2, maps 0, 1 and 2 are shown, and
        // the bounds check skips indices past the end of Maps.
        for (int i = 0; i <= M.UnlockedMaps; i++)
        {
            if(i<Maps.Length)
            Maps[i].SetActive(true);
        }
    }

    /// <summary>
    /// CurrentPanel must be assigned before the first call; passing the panel that is already
    /// current gives it both Enter and Exit triggers.
    /// </summary>
    public void OpenPanel(Animateable Panel)
    {
        Panel.EnterAnim();
        Source.clip = PanelClip;
        Source.Play();
        CurrentPanel.ExitAnim();
        CurrentPanel = Panel;
    }

    public void openScene(string Name)
    {
        // Loading needs at least one energy; at zero or below only the error is shown.
        if (Master.Data.master.GetEnergy() > 0)
        {
            AutoFade.LoadScene(Name, 0.5F, 0.5F, Color.black);
        }
        else
        {
            AutoFade.ShowError(" Not Enough Energy! Refill By Tapping Energy Tab ");
        }
    }

    public void openSceneDirect(string Name)
    {
        SceneManager.LoadScene(Name);
    }

    void LoadAnimation()
    {
        // UnlockStatus gives the kills still needed, so zero or less means unlocked.
        if (M.UnlockStatus(M.CurrentPlayer) <= 0)
        {
            for (int i = 0; i < DispAnim.Length; i++)
            {
                DispAnim[i].SetFloat("Character", M.CurrentPlayer);
                // Stats come from the current player's CharacterMovement and go to fixed slots 0
                // to 2, so DispText needs at least three entries.
                CharacterMovement PB = Master.Data.master.GetPlayer().GetComponent<CharacterMovement>();
                DispText[0].text = "Health: " + PB.Health + "\nWeapon Type: " + ((PB.MilliWeapon) ? "Melee" : "Ranged");
                DispText[1].text = "Attack Damage: " + PB.FP;
                DispText[1].text += "\nAttack Speed: " + PB.AttackWait;
                // Bomb names other than these four leave DispText[2] with its previous text.
                if (PB.Bomb.name == "Flash")
                {
                    DispText[2].text = "Creates Lightning Spell That Can Stun Enemy Within 4m to Stop Attacking For 5 seconds.";
                }
                if (PB.Bomb.name == "Bomb")
                {
                    DispText[2].text = "Creates A Powerfull Holy Blast That can Cause Enemy Within 2m To Melt.";
                }
                if (PB.Bomb.name == "Poison")
                {
                    DispText[2].text = "Creates A Dark Mist That Absorbs Enough Oxygen To Kill Any Hero Within 3m for 12 Seconds.";
                }
                if (PB.Bomb.name == "Splinter")
                {
                    DispText[2].text = "Releases a number of projectiles, Giving Small Damage on impact.";
                }
            }
            PlayButton.interactable = true;
            PlayText.text = "Play";
        }
        else
        {
            for (int i = 0; i < DispAnim.Length; i++)
            {
                DispAnim[i].SetFloat("Character", -1);
                DispText[0].text = string.Empty;
                DispText[2].text = string.Empty;
                DispText[1].text = "Unlocks After " + M.UnlockStatus(M.CurrentPlayer) + " Kills.";

            }
            PlayButton.interactable = false;
            PlayText.text = "Choose Player";
        }
    }

    public void NextChar()
    {
        // No bounds check here; the new index goes straight to SetCurrentPlayer.
        M.SetCurrentPlayer(M.CurrentPlayer + 1);
        LoadAnimation();
    }

    public void PreChar()
    {
        M.SetCurrentPlayer(M.CurrentPlayer - 1);
        LoadAnimation();
    }

    public void PlayButtonTone()
    {
        Source.clip = ButtonClip;
        Source.Play();
    }

    public void PlayKeypadTone()
    {
        Source.clip = KeyClip;
        Source.Play();
    }

    public void SetGameTime(string time)
    {
        CNM.SetGameTime(time);
    }

    public void SetHostName(string S)
    {
        // This game object must carry a NetworkDiscovery component, whose broadcast data is set to
        // S.
        CNM.gameObject.GetComponent<NetworkDiscovery>().broadcastData = S;
    }

    public void MulScene(string Scene)
    {
        CNM.onlineScene = Scene;
    }
}
