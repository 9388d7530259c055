/*
 * Plays networked matches in the headless engine, with a local host and fake remotes and LAN hosts
 * added through Program.Run commands. Host() boots the menu, names the player, picks a fighter by
 * clicking NextChar a given number of times and starts the host. It then joins each named remote
 * with fighter 0. Tests locate fighters by network id, which is the join index followed by the
 * name. They place fighters, hold or release input axes and wait. They assert on health, kills,
 * messages, timers and scene changes.
 */
using System.Linq;
using System.Text;
using Headless;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class MultiplayerTests : Play
{
    /// <summary>
    /// Live(true) is searched and Last picks the final match in that order when several objects
    /// carry the same id.
    /// </summary>
    static CharacterMovementNetwork F(string id) => Engine.Live(true).Select(g => g.GetComponent<CharacterMovementNetwork>()).Last(f => f != null && f.id == id);
    static void Run(params string[] w) => Program.Run(w);
    /// <summary>
    /// The default height of 0.8 puts a fighter at ground level for these arenas.
    /// </summary>
    static void Put(Component c, float x, float y = 0.8f) => c.transform.position = new Vector3(x, y, 0);
    /// <summary>
    /// Spawn points are exactly x -5, 0 and 5, so a fighter that has moved at all fails this check.
    /// </summary>
    static bool AtSpawn(Component c) => new[] { -5f, 0f, 5f }.Contains(c.transform.position.x);
    static GameObject[] All(string name) => Engine.Live().Where(g => g.name == name).ToArray();
    /// <summary>
    /// Row texts are joined in Live order, so the result also shows the scoreboard's ordering.
    /// </summary>
    static string Rows() => string.Join(" ", Engine.Live().Where(g => g.name.StartsWith("Row")).Select(g => g.GetComponent<Text>().text));

    /// <summary>
    /// The fighter argument is the number of NextChar clicks from index 0, so it equals the chosen
    /// fighter index.
    /// </summary>
    void Host(int fighter = 0, params string[] remotes)
    {
        Boot("UI");
        Click("AnimationMaster", "SetName", "Ann");
        for (int i = 0; i < fighter; i++) Click("AnimationMaster", "NextChar");
        Click("LocalPlayInit", "StartTheHost");
        Wait(0.5f);
        foreach (var r in remotes) Run("remote", r, "0");
    }

    [Fact]
    public void LanHostStartsBroadcastsItsNameAndJoins()
    {
        Boot("UI");
        Click("AnimationMaster", "SetName", "Ann");
        Click("AnimationMaster", "MulScene", "Arena");
        Click("AnimationMaster", "SetGameTime", "90");
        Click("AnimationMaster", "SetHostName", "Ann's Room");
        Click("LocalPlayInit", "StartTheHost");
        Wait(1);
        var ear = new GameObject("Ear").AddComponent<NetworkDiscovery>();
        ear.StartAsClient();
        // Discovery broadcast data is decoded as UTF-16, so the host name must be sent in that
        // encoding.
        Assert.Equal("Ann's Room", Encoding.Unicode.GetString(ear.broadcastsReceived.Values.Single().broadcastData));
        Assert.Equal("Arena", Engine.SceneName);
        Assert.Equal("127.0.0.1", NetworkManager.singleton.networkAddress);
        Assert.Contains("0Ann Joined The Match ", Messages);
        Assert.Equal("Knight", F("0Ann").name);
        // A 90 s match read about one second later shows 01:28.
        Assert.Equal("01:28", Text("TimerText"));
    }

    [Fact]
    public void LanJoinListsRoomsByNameAndJoinsOne()
    {
        Boot("UI");
        Click("JoinGameLocal", "LoadList");
        Assert.Equal("No rooms at the moment.", Text("LanStatus"));
        // Each "lan" command adds a fake broadcasting host, so the second LoadList lists both
        // rooms and hides the status text.
        Run("lan", "Bob's Room");
        Run("lan", "Cy's Room");
        Click("JoinGameLocal", "LoadList");
        Assert.Equal(new[] { "Bob's Room", "Cy's Room" }, All("LanRoomName").Select(g => g.GetComponent<Text>().text));
        Assert.False(Get<Text>("LanStatus").enabled);
        // Joining the first listed room sets the status to Joining before the connection
        // completes.
        Get<RoomListItomLocal>("LanRoom").JoinHost();
        Assert.Equal("Joining", Text("LanStatus"));
        Wait(0.5f);
        Assert.Equal("127.0.0.3", NetworkManager.singleton.networkAddress);
        Assert.Contains("0Player Joined The Match ", Messages);
    }

    [Fact]
    public void HostButtonFirstStopsListeningAndTypedAddressJoins()
    {
        Boot("UI");
        Click("JoinGameLocal", "LoadList");
        // With discovery listening, the host button only stops listening and stays on UI; a second
        // press would be needed to host.
        Click("LocalPlayInit", "StartTheHost");
        Assert.Equal("UI", Engine.SceneName);
        Assert.False(Get<NetworkDiscovery>("NetworkManager").running);
        Click("LocalPlayInit", "SetIp", "10.0.0.7");
        Click("LocalPlayInit", "StartTheClient");
        Wait(0.5f);
        Assert.Equal("10.0.0.7", NetworkManager.singleton.networkAddress);
        Assert.Contains("0Player Joined The Match ", Messages);
    }

    [Fact]
    public void PlayersSpawnAsChosenFighterAndNameUnlessIndexIsOutOfRange()
    {
        Host(2);
        // Fighter indices 4 and -1 are outside 0 to 3, so those joins are rejected. The next
        // accepted player still gets join index 2.
        Run("remote", "Bob", "1");
        Run("remote", "Eve", "4");
        Run("remote", "Eve", "-1");
        Run("remote", "Zoë", "3");
        var f = Master.Data.PlayerList.Take(Master.Data.PlayerListSize).ToArray();
        Assert.Equal(new[] { "0Ann", "1Bob", "2Zoë" }, f.Select(p => p.id));
        Assert.Equal(new[] { "Rogue", "Mage", "Ranger" }, f.Select(p => p.name));
        Assert.Equal(f, Engine.Live().Select(g => g.GetComponent<CharacterMovementNetwork>()).Where(p => p));
        Assert.All(f, p => Assert.True(AtSpawn(p)));
        Assert.Equal("1Bob", f[1].NameText.text);
        Assert.Contains("1Bob Joined The Match ", Messages);
        // Achievement progress is reported once per accepted player: three.
        Assert.Equal(3, Log.ToString().Split("progress reported: YOUR_ACHIEVEMENT_ID = 100").Length - 1);
    }

    [Fact]
    public void FighterWalksJumpsBombsAndKillsAnotherWhoRespawns()
    {
        Host(0, "Bob");
        var ann = F("0Ann"); var bob = F("1Bob");
        // The target stands 20.6 units away, in bomb range, and a 100-point bomb hit leaves 20 of
        // the knight's 120.
        Put(ann, 0); Put(bob, 20.6f); Wait(0.5f);
        Throw();
        Assert.Equal("0Ann", All("Bomb").Single().GetComponent<FireBombNetwork>().Owner);
        Wait(2.5f);
        Assert.Equal(20, bob.Health);
        // Holding Jump then Horizontal moves the fighter up and right; positions are checked after
        // release.
        Run("hold", "Jump"); Wait(0.2f); Run("release", "Jump");
        Assert.True(ann.transform.position.y > 1);
        Run("hold", "Horizontal"); Wait(1); Run("release", "Horizontal");
        Assert.True(ann.transform.position.x > 1);
        // Standing 1.2 units off and holding Fire1 for three seconds lands enough melee hits to
        // kill, and the attacker takes no damage.
        Put(bob, ann.transform.position.x + 1.2f);
        Run("hold", "Fire1"); Wait(3); Run("release", "Fire1");
        Assert.Equal(120, ann.Health);
        Assert.Equal(1, ann.Kills);
        Assert.Equal(2, M.UnlockStatus(1));
        Assert.Contains("0Ann Killed 1Bob", Messages);
        // After ten seconds the dead fighter is back at full health on a spawn point.
        Wait(10);
        Assert.Equal(120, bob.Health);
        Assert.True(AtSpawn(bob));
    }

    [Fact]
    public void KillIsCreditedOnceToTheKillerAndSuicideToNobody()
    {
        Host(0, "Bob", "Cy");
        var ann = F("0Ann"); var bob = F("1Bob"); var cy = F("2Cy");
        // The self-inflicted hit is reported as suicide. The kill on the host goes to its first
        // killer, and the later hit from the third player must not credit a second kill.
        bob.TakeDamage(500, Vector2.zero, "1Bob");
        ann.TakeDamage(500, Vector2.zero, "1Bob");
        ann.TakeDamage(500, Vector2.zero, "2Cy");
        Wait(0.5f);
        Assert.Equal(new[] { -1, 1, 0 }, new[] { ann.Kills, bob.Kills, cy.Kills });
        Assert.Equal(3, M.UnlockStatus(1));
        Assert.Contains("1Bob Commited Suicide ", Messages);
        Assert.Contains("1Bob Killed 0Ann", Messages);
        cy.TakeDamage(120, Vector2.zero, "0Ann");
        Wait(0.5f);
        Assert.Contains("0Ann Killed 2Cy", Messages);
        Assert.Equal(2, M.UnlockStatus(1));
    }

    [Fact]
    public void HellKillsAsSuicideRemovesPropsAndTheDeadRespawn()
    {
        Host(0, "Bob");
        var ann = F("0Ann");
        // A prop dropped at y -15 together with the fighter must be destroyed, and the fall counts
        // as the fighter's own death.
        var rock = Object.Instantiate(Get<TriggerEnterSpawnerNetwork>("WeaponSpawner").Obj[0], new Vector3(3, -15, 0), Quaternion.identity);
        Put(ann, 0, -15); Wait(2);
        Assert.True(rock == null);
        Assert.Contains("0Ann Commited Suicide ", Messages);
        Assert.Equal(new[] { -1, 0 }, new[] { ann.Kills, F("1Bob").Kills });
        Assert.Equal(3, M.UnlockStatus(1));
        // ClockText reads 0 once the scoreboard shows, and 9 after the fighter has respawned.
        Run("hold", "Bomb1"); Wait(1.5f);
        Assert.Equal("0", Text("ClockText"));
        Assert.True(Find("Scoreboard").activeSelf);
        Wait(8);
        Assert.Equal(120, ann.Health);
        Assert.True(AtSpawn(ann));
        Assert.Equal("9", Text("ClockText"));
    }

    [Fact]
    public void SplinterBombHandsItsThrowerToSplintersThatKill()
    {
        Host(3, "Bob");
        var ann = F("0Ann"); var bob = F("1Bob");
        Put(ann, 0); Put(bob, 15); Wait(0.5f);
        Throw();
        Wait(1.2f);
        // The splinter bomb bursts into twenty shards, each carrying the thrower's id, so their
        // kill counts for the thrower.
        Assert.Equal(20, All("Shard").Count(g => g.GetComponent<EnvironmentalWeaponNetwork>().Owner == "0Ann"));
        Wait(0.5f);
        Assert.True(bob.Health < 0);
        Assert.Equal(1, ann.Kills);
    }

    [Fact]
    public void MageFlashFinishesAFighterForHerAndHerOwnWaveSparesHer()
    {
        Host(1, "Bob");
        var ann = F("0Ann"); var bob = F("1Bob");
        Put(ann, 0); Put(bob, 20.6f); Wait(0.5f);
        // The remote is left with 0.5 health, so the flash only has to land for the kill to go to
        // the thrower.
        bob.TakeDamage(119.5f, Vector2.zero, "1Bob");
        Throw();
        Wait(2.5f);
        Assert.Contains("0Ann Killed 1Bob", Messages);
        Assert.Equal(1, ann.Kills);
        // Exactly one wave exists and the mage keeps her 80 health, so her own wave does not hurt
        // her.
        Run("hold", "Fire1"); Wait(0.5f);
        Assert.Single(All("Wave"));
        Assert.Equal(80, ann.Health);
    }

    [Fact]
    public void PoisonBombHurtsEverySecondForItsThrower()
    {
        Host(2, "Bob");
        var ann = F("0Ann"); var bob = F("1Bob");
        Put(ann, 0); Put(bob, 20.6f); Wait(0.5f);
        // 100 self damage leaves 20. The poison has taken 10 by 2.5 s, and within two more seconds
        // the thrower is credited with the kill.
        bob.TakeDamage(100, Vector2.zero, "1Bob");
        Throw();
        Wait(2.5f);
        Assert.Equal(10, bob.Health);
        Wait(2);
        Assert.Equal(1, ann.Kills);
    }

    [Fact]
    public void WaveBreaksTilesForItsOwnerSwitchBreaksAllAndSpawnerDropsRocks()
    {
        Host();
        var ann = F("0Ann");
        Put(ann, 11.4f);
        // A wave from x 11.4 marks Tile1 with its owner and leaves it at 14 health. Standing at x
        // 8 then breaks all three tiles, which grey out and lose their colliders.
        Run("hold", "Fire1"); Wait(1); Run("release", "Fire1");
        var t = Get<DestructibleNetwork>("Tile1");
        Assert.Equal("0Ann", t.Owner);
        Assert.Equal(14, t.Health);
        Put(ann, 8); Wait(2);
        Assert.All(new[] { "Tile1", "Tile2", "Tile3" }, n => Assert.Null(Get<Collider2D>(n)));
        Assert.Equal(Color.gray, Get<SpriteRenderer>("Tile3").color);
        Assert.Empty(All("Rock"));
        // Walking to x -10 triggers the spawner, whose rock takes the fighter's id as owner.
        Put(ann, -10); Wait(1);
        Assert.Equal("0Ann", All("Rock").Single().GetComponent<EnvironmentalWeaponNetwork>().Owner);
        Put(ann, 3); Wait(1);
        // A wave hitting a rock owned by someone else takes over its ownership and pushes it right
        // past x 4.6.
        var rock = Object.Instantiate(Get<TriggerEnterSpawnerNetwork>("WeaponSpawner").Obj[0], new Vector3(4.5f, 0.3f, 0), Quaternion.identity);
        rock.GetComponent<EnvironmentalWeaponNetwork>().Owner = "1Bob";
        Run("hold", "Fire1"); Wait(0.5f); Run("release", "Fire1");
        Assert.Equal("0Ann", rock.GetComponent<EnvironmentalWeaponNetwork>().Owner);
        Assert.True(rock.transform.position.x > 4.6f);
    }

    [Fact]
    public void MatchClockCountsDownThenShowsScoresOnceAndStopsTheHost()
    {
        Boot("UI");
        // 66 s shows 01:05 at once and 00:09 after 56 more seconds, with End set. The title reads
        // Game Over about ten seconds later and the scoreboard opens after one more. The host
        // stops and returns to UI after roughly 3.4 s more.
        Click("AnimationMaster", "SetGameTime", "66");
        Click("LocalPlayInit", "StartTheHost");
        Wait(0.1f);
        Assert.Equal("01:05", Text("TimerText"));
        Wait(56);
        Assert.Equal("00:09", Text("TimerText"));
        Assert.True(Get<Animator>("NetworkTimer").GetBool("End"));
        Assert.False(Find("Scoreboard").activeSelf);
        Wait(10);
        Assert.Equal("Game Over", Text("ScoreTitle"));
        Wait(1);
        Assert.True(Find("Scoreboard").activeSelf);
        Wait(2.5f);
        Assert.Equal("Arena", Engine.SceneName);
        Wait(0.9f);
        Assert.Equal("UI", Engine.SceneName);
    }

    [Fact]
    public void EscapeTogglesScoresByKillsAndDisconnectLeaves()
    {
        Host(0, "Bob");
        // After 30 damage and five seconds the health bar is expected between 85 and 91.
        F("0Ann").TakeDamage(30, Vector2.zero, "1Bob");
        F("1Bob").TakeDamage(500, Vector2.zero, "0Ann");
        Wait(5);
        Assert.InRange(Get<Slider>("HealthBar").value, 85, 91);
        Run("key", "Escape");
        Assert.True(Find("Scoreboard").activeSelf);
        // Rows list fewer kills first; once the remote's object is destroyed, its row drops out of
        // the next toggle.
        Assert.Equal("1Bob 0 0Ann 1", Rows());
        Run("key", "Escape");
        Assert.False(Find("Scoreboard").activeSelf);
        Object.Destroy(F("1Bob").gameObject);
        Wait(0.1f);
        Run("key", "Escape");
        Assert.Equal("0Ann 1", Rows());
        Click("InGameNetworkUI", "Disconnect");
        Wait(0.5f);
        Assert.Equal("UI", Engine.SceneName);
    }

    [Fact]
    public void OnlineRoomIsCreatedListedAndJoinedForEnergyUntilFull()
    {
        Boot("UI");
        Click("HostGame", "SetRoomName", "Ann's Room");
        Click("HostGame", "SetMaxPlayer", "2");
        Click("HostGame", "CreateRoom");
        Wait(0.5f);
        Assert.Contains("0Player Joined The Match ", Messages);
        Click("InGameNetworkUI", "Disconnect");
        Wait(0.5f);
        // The listing shows current over maximum players. The second join fills the 2-slot room,
        // and a third is refused with status Joining...
        Assert.Equal("Ann's Room (1/2)", Text("OnlineRoomName"));
        Click("OnlineRoom", "JoinRoom");
        Wait(0.5f);
        // Energy reads 4 after the first join, so joining an online room costs one.
        Assert.Equal(4, M.GetEnergy());
        Assert.Contains("1Player Joined The Match ", Messages);
        Click("InGameNetworkUI", "Disconnect");
        Wait(0.5f);
        Assert.Equal("Ann's Room (2/2)", Text("OnlineRoomName"));
        Click("OnlineRoom", "JoinRoom");
        Wait(0.5f);
        Assert.Equal("UI", Engine.SceneName);
        Assert.Equal("Joining...", Text("OnlineStatus"));
    }

    [Fact]
    public void RoomKeepsDefaultsJoiningNeedsEnergyAndPausedButtonsReturn()
    {
        Boot("UI");
        Click("HostGame", "SetRoomName", "");
        Click("HostGame", "SetMaxPlayer", "");
        Click("HostGame", "CreateRoom");
        Wait(0.5f);
        Click("InGameNetworkUI", "Disconnect");
        Wait(0.5f);
        // Empty name and size fall back to Noobs and 6.
        Assert.Equal("Noobs (1/6)", Text("OnlineRoomName"));
        // Five uses empty energy, so JoinRoom is refused with a message and the scene stays UI.
        for (int i = 0; i < 5; i++) M.UseEnergy();
        Click("OnlineRoom", "JoinRoom");
        Assert.Contains("Not Enough Energy.", Messages);
        Assert.Equal("UI", Engine.SceneName);
        var b = new[] { "HostGame", "JoinGame", "JoinGameLocal" };
        // Pause disables each of the three buttons, and they are interactable again within five
        // seconds.
        foreach (var n in b) Click(n, "Pause");
        Assert.All(b, n => Assert.False(Get<Button>(n).interactable));
        Wait(5);
        Assert.All(b, n => Assert.True(Get<Button>(n).interactable));
    }
}
