/*
 * Drives the main menu scene through a headless engine and checks what the player sees and what
 * gets saved. Each test starts from Menu(), which loads scene 0 and lets the startup path run into
 * the menu. The test then clicks handlers by object and method name and asserts on components,
 * logs, messages and the screen dump. Restart() clears the engine and two static flags, then runs
 * startup again. That lets a test check which settings, progress and energy survive a relaunch.
 */
using System.Linq;
using System.Threading;
using GooglePlayGames;
using Headless;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Overlay alpha is 0 when the fade has fully cleared; values between 0 and 1 mean a fade is
    /// under way.
    /// </summary>
    static float Alpha => Get<Image>("Overlay").color.a;
    /// <summary>
    /// Reads EnergyBar1 to EnergyBar5 in order, so the count of leading trues is the energy shown;
    /// new bool[5] means none.
    /// </summary>
    static bool[] Bars => Enumerable.Range(1, 5).Select(i => Get<Image>("EnergyBar" + i).enabled).ToArray();
    static Animator Anim(string name) => Get<Animator>(name);

    // The menu by the start's own path, sign-in and splash included.
    static void Menu()
    {
        Engine.LoadScene(0);
        Wait(2);
    }

    /// <summary>
    /// Clearing the shared data object and the fade flag makes the next startup build them again,
    /// so only what was persisted carries over into the asserts that follow.
    /// </summary>
    static void Restart()
    {
        Engine.Reset();
        Master.Data.master = null;
        AutoFade.created = false;
        Menu();
    }

    [Fact]
    public void StartUpSignsInLoadsWithProgressThenFadesIntoMenu()
    {
        // The frame counts matter: after three frames sign-in is logged and the loading bar sits
        // at 0.55, and two more frames reach the splash scene.
        Engine.LoadScene(0);
        Engine.RunFrames(3);
        Assert.Contains("[Play Games] signed in", Log.ToString());
        Assert.IsType<PlayGamesPlatform>(Social.Active);
        Assert.Equal((0.55f, "55%"), (Get<Slider>("LoadingBar").value, Text("Percentage")));
        Engine.RunFrames(2);
        Assert.Equal("Splash", Engine.SceneName);
        // Fade timeline from the splash: clear at 0.6 s, partly covered and still in Splash at 1.4
        // s, already in UI but still covered at 1.6 s, clear again by 2.1 s.
        Wait(0.6f);
        Assert.Equal(0, Alpha);
        Wait(0.8f);
        Assert.Equal("Splash", Engine.SceneName);
        Assert.InRange(Alpha, 0.5f, 0.99f);
        Wait(0.2f);
        Assert.Equal("UI", Engine.SceneName);
        Assert.InRange(Alpha, 0.5f, 0.99f);
        Wait(0.5f);
        Assert.Equal(0, Alpha);
    }

    [Fact]
    public void OpenPanelEntersNewExitsCurrentAndTonesPlay()
    {
        Menu();
        Assert.True(Anim("MainPanel").GetBool("Enter"));
        Assert.True(Anim("FighterPanel").GetBool("Invisible"));
        Assert.False(Anim("FighterPanel").GetBool("Enter"));
        // The third argument is passed to the handler, here the panel to open; the previously
        // entered panel gets Exit.
        Click("AnimationMaster", "OpenPanel", "FighterPanel");
        var source = Get<AudioSource>("AnimationMaster");
        Assert.True(Anim("FighterPanel").GetBool("Enter"));
        Assert.True(Anim("MainPanel").GetBool("Exit"));
        // Screen() lists objects in order, so this also checks that the hide line comes before the
        // show line.
        Assert.Matches("MainPanel: panel hidden\n.*FighterPanel: panel shown\n", Screen());
        Assert.Equal("panel", source.clip.name);
        Assert.True(source.isPlaying);
        // Opening a second panel exits only the current one; a panel that was never entered keeps
        // Exit false.
        Click("AnimationMaster", "OpenPanel", "MapPanel");
        Assert.True(Anim("FighterPanel").GetBool("Exit"));
        Assert.False(Anim("ProfilePanel").GetBool("Exit"));
        Click("AnimationMaster", "PlayButtonTone");
        Assert.Equal("button", source.clip.name);
        Click("AnimationMaster", "PlayKeypadTone");
        Assert.Equal("key", source.clip.name);
    }

    [Fact]
    public void SetNameShowsInEveryFieldAndSurvivesRestart()
    {
        Menu();
        Assert.Equal("Player", Get<InputField>("NameField").text);
        Click("AnimationMaster", "SetName", "Ann");
        Assert.Equal("Ann", M.PlayerName);
        Assert.Equal("Ann", Get<InputField>("ProfileNameField").text);
        Restart();
        Assert.Equal("Ann", Get<InputField>("NameField").text);
        Assert.Equal("Ann", Get<InputField>("ProfileNameField").text);
    }

    [Fact]
    public void FighterChoiceGoesRoundShowingStatsOrWhatUnlocks()
    {
        Menu();
        // Fighter 0 is unlocked from the start, so its stats, attack and bomb texts are all filled
        // in.
        Assert.Equal("Health: 120\nWeapon Type: Melee", Text("StatsText"));
        Assert.Equal("Attack Damage: 25\nAttack Speed: 1", Text("AttackText"));
        Assert.Contains("Holy Blast", Text("BombText"));
        // Moving to locked fighter 1 clears the stats and bomb texts, sets the preview to -1 and
        // disables Play.
        Click("AnimationMaster", "NextChar");
        Assert.Equal("Unlocks After 3 Kills.", Text("AttackText"));
        Assert.Equal(("", ""), (Text("StatsText"), Text("BombText")));
        Assert.Equal(-1, Anim("FighterPreview").GetFloat("Character"));
        Assert.False(Get<Button>("PlayButton").interactable);
        Assert.Equal("Choose Player", Text("PlayText"));
        // Going back twice wraps past 0: from 1 to 0, then to 3, the last fighter, which needs 25
        // kills.
        Click("AnimationMaster", "PreChar");
        Click("AnimationMaster", "PreChar");
        Assert.Equal(3, M.CurrentPlayer);
        Assert.Equal("Unlocks After 25 Kills.", Text("AttackText"));
        // Three kills meet fighter 1's threshold, so stepping 3 to 0 to 1 now shows its stats and
        // enables Play; one more step reaches locked fighter 2.
        for (int i = 0; i < 3; i++) M.IncrementKill();
        Click("AnimationMaster", "NextChar");
        Click("AnimationMaster", "NextChar");
        Assert.Equal("Health: 80\nWeapon Type: Ranged", Text("StatsText"));
        Assert.Contains("Lightning", Text("BombText"));
        Assert.Equal(1, Anim("FighterShadow").GetFloat("Character"));
        Assert.True(Get<Button>("PlayButton").interactable);
        Assert.Equal("Play", Text("PlayText"));
        Click("AnimationMaster", "NextChar");
        Assert.Equal("Unlocks After 7 Kills.", Text("AttackText"));
    }

    [Fact]
    public void UnlockLevelsShowsMapsUpToUnlockedIndex()
    {
        Menu();
        // Map1 comes from the scene and the other two are built here. UnlockedMaps 1 activates
        // index 1 only. A value of 9, past the array's end, is expected to activate all three
        // without failing.
        var maps = new[] { Find("Map1"), new GameObject("Map2"), new GameObject("Map3") };
        Assert.True(maps[0].activeSelf);
        maps[1].SetActive(false);
        maps[2].SetActive(false);
        Get<AnimationMaster>("AnimationMaster").Maps = maps;
        M.UnlockedMaps = 1;
        Click("AnimationMaster", "UnlockLevels");
        Assert.True(maps[1].activeSelf);
        Assert.False(maps[2].activeSelf);
        M.UnlockedMaps = 9;
        Click("AnimationMaster", "UnlockLevels");
        Assert.True(maps[2].activeSelf);
    }

    [Fact]
    public void EnergyGatesLevelsAndTabShowsBarsAndTimeLeft()
    {
        Menu();
        // 0.76 minutes is 45.6 s of recharge time; after the 0.1 s wait about 45.5 s remain, which
        // the text shows as 45sec.
        M.RechargeMinutes = 0.76f;
        M.UseEnergy();
        M.UseEnergy();
        Wait(0.1f);
        Assert.Equal(new[] { true, true, true, false, false }, Bars);
        Assert.EndsWith("Time Left : 45sec", Text("EnergyText"));
        // The dump order proves EnergyText is listed directly after the third bar.
        Assert.Matches("EnergyBar3: image [^\n]*\n  EnergyText", Screen());
        Click("AnimationMaster", "openScene", "Level1");
        Wait(1.2f);
        Assert.Equal("Level1", Engine.SceneName);
        // Two uses earlier plus three here bring energy to zero, so a restart inside the level is
        // refused with a message.
        for (int i = 0; i < 3; i++) M.UseEnergy();
        Click("InGameUI", "OnRestart");
        Assert.Contains(" No Energy To RePlay ! ", Messages);
        Click("InGameUI", "OnLoadLevel", "UI");
        Wait(1.2f);
        Assert.Equal(new bool[5], Bars);
        // With no energy, opening a level is refused and the scene stays on UI.
        Click("AnimationMaster", "openScene", "Level1");
        Wait(1.2f);
        Assert.Equal("UI", Engine.SceneName);
        Assert.Contains(Messages, m => m.Contains("Not Enough Energy!"));
    }

    [Fact]
    public void ShareOpensUrlAndPlayGamesScreensNeedSignIn()
    {
        Menu();
        Click("ShareButton", "ShareLink", "https://example.com/game");
        Assert.Contains("[OpenURL] https://example.com/game", Log.ToString());
        // For each screen, clearing the social platform makes the first click fail with red text,
        // and the second click succeeds.
        foreach (var (method, screen) in new[] { ("ShowAchievements", "achievements screen"), ("ShowLeaderBoard", "leaderboard screen") })
        {
            Social.Active = null;
            Click("ShareButton", method);
            Assert.DoesNotContain(screen, Log.ToString());
            Assert.Equal(Color.red, Engine.Live().Select(g => g.GetComponent<Text>()).Last(t => t?.text == "Authentication Failed.").color);
            Click("ShareButton", method);
            Assert.Contains(screen, Log.ToString());
        }
        // Exactly two failures are expected, one per screen, so a failed attempt is not reported
        // twice.
        Assert.Equal(2, Messages.Count(m => m == "Authentication Failed."));
    }

    [Fact]
    public void RipplesGrowFadeGoAndCycleColoursAndGridSizesCells()
    {
        Menu();
        Assert.Equal(new Vector2(187.5f, 137.5f), Get<GridLayoutGroup>("MapGrid").cellSize);
        var ui = Get<UIRipple>("Ripples");
        var first = Find("Ripple");
        // A ripple grows and fades, so partway through its life its scale and alpha sit strictly
        // inside their ranges.
        Assert.InRange(first.transform.localScale.x, 0.1f, 2.9f);
        Assert.InRange(first.GetComponent<Image>().color.a, 0.1f, 0.9f);
        Assert.Equal(Color.red, first.GetComponent<Ripple>().StartColor);
        Assert.Contains("Ripple: image RGBA(1.000, 0.000, 0.000, 0.", Screen());
        Assert.Equal(Color.red, ui.StartColor);
        // The spawner's start colour advances red, green, blue and back once per second; ripples
        // already spawned keep their own colour.
        Wait(1);
        Assert.Equal(Color.green, ui.StartColor);
        Assert.Equal(Color.red, Find("Ripple").GetComponent<Ripple>().StartColor);
        Wait(1);
        Assert.Equal(Color.blue, ui.StartColor);
        // Three ripples are alive after two seconds, and the first one is destroyed by the third
        // second.
        Assert.Equal(3, Engine.Live().Count(g => g.name == "Ripple"));
        Wait(1);
        Assert.Equal(Color.red, ui.StartColor);
        Assert.True(first == null);
    }

    [Fact]
    public void MessagesTakeTheirColoursInSixRotatingSlots()
    {
        Menu();
        // Each kind of message takes the next slot in turn with its own colour: error red, message
        // gray, achievement green, custom whatever is passed.
        AutoFade.ShowError("e");
        AutoFade.ShowMessage("m");
        AutoFade.ShowAchievement("a");
        AutoFade.ShowCustom("c", Color.blue);
        var colours = Enumerable.Range(1, 4).Select(i => Get<Text>("Message" + i).color);
        Assert.Equal(new[] { Color.red, Color.gray, Color.green, Color.blue }, colours);
        Assert.Contains("Message1: \"e\" RGBA(1.000, 0.000, 0.000, 1.000)\n", Screen());
        // Slots 5 and 6 take x5 and x6, then x7 wraps around and overwrites slot 1, leaving the
        // other slots untouched.
        for (int i = 5; i <= 7; i++) AutoFade.ShowError("x" + i);
        Assert.Equal(new[] { "x7", "m", "a", "c", "x5", "x6" }, Enumerable.Range(1, 6).Select(i => Text("Message" + i)));
    }

    [Fact]
    public void ProfileKillsFighterEnergyAndClockSurviveRestart()
    {
        Menu();
        // The kills unlock fighter 1 and select it, and one energy is spent. After Restart the
        // menu must show that fighter's attack text, four bars and a clock near 30 minutes.
        for (int i = 0; i < 3; i++) M.IncrementKill();
        Click("AnimationMaster", "NextChar");
        M.UseEnergy();
        Restart();
        Assert.Equal("Attack Damage: 30\nAttack Speed: 2", Text("AttackText"));
        Assert.Equal(new[] { true, true, true, true, false }, Bars);
        Assert.EndsWith(" 29 min", Text("EnergyText"));
    }

    [Fact]
    public void EnergyStopsAtZeroAndRefillsOnlyAfterTheClock()
    {
        Menu();
        // 0.01 minutes is 0.6 s. Seven uses must stop at zero rather than go negative, and the
        // clock is running.
        M.RechargeMinutes = 0.01f;
        for (int i = 0; i < 7; i++) M.UseEnergy();
        Assert.Equal(0, M.GetEnergy());
        Assert.InRange(M.GetTime(), 1, 600);
        Click("Energy", "Refill");
        Assert.Equal(new bool[5], Bars);
        // Thread.Sleep lets real time pass, 650 ms against the 600 ms charge, so the second Refill
        // finds the clock at zero and fills every bar.
        Thread.Sleep(650);
        Assert.Equal(0, M.GetTime());
        Click("Energy", "Refill");
        Assert.All(Bars, Assert.True);
    }

    [Fact]
    public void HostGameKeepsOldNameAndSizeForEmptyText()
    {
        Menu();
        // An empty string keeps the last value set, so the room is created with the earlier name
        // and size.
        Click("HostGame", "SetRoomName", "Ann");
        Click("HostGame", "SetRoomName", "");
        Click("HostGame", "SetMaxPlayer", "4");
        Click("HostGame", "SetMaxPlayer", "");
        Click("HostGame", "CreateRoom");
        MatchInfoSnapshot room = null;
        // The callback gets the listed matches; Single() also checks that exactly one room exists.
        NetworkManager.singleton.matchMaker.ListMatches(0, 9, "", true, 0, 0, (ok, info, list) => room = list.Single());
        Assert.Equal(("Ann", 4), (room.name, room.maxSize));
    }
}
