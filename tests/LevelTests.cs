/*
 * Plays whole sessions headless. Each test first calls Level, which boots the UI scene, unlocks
 * and picks a fighter, and opens Level1 through menu clicks. It then sends input commands, steps
 * frames or waits, and checks positions, health, object counts, texts and colors. The helpers wrap
 * lookups by object name: P is the player's CharacterMovement, Count counts live objects with a
 * name, X reads a world x, Put moves an object and Tint reads its sprite color. The waits between
 * asserts choose which moment of a timed effect each check sees.
 */
using System.Linq;
using Headless;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// Passes its words straight to Program.Run; the tests use the forms hold with an axis and
    /// optional value, release with an axis, and key with a key name.
    /// </summary>
    static void In(params string[] w) => Program.Run(w);
    static CharacterMovement P => Get<CharacterMovement>("Player");
    /// <summary>
    /// Counts only objects that Engine.Live returns, so an object stops being counted once it is
    /// gone from that list.
    /// </summary>
    static int Count(string n) => Engine.Live().Count(g => g.name == n);
    static float X(string n) => Find(n).transform.position.x;
    /// <summary>
    /// Keeps z at 0 and, unless given, puts y at 0.8.
    /// </summary>
    static void Put(string n, float x, float y = 0.8f) => Find(n).transform.position = new Vector3(x, y, 0);
    static Color Tint(string n) => Get<SpriteRenderer>(n).color;
    /// <summary>The fighter chosen in the menu, with the kills it needs, then the level as the menu opens it.</summary>
    void Level(int fighter = 0, int frames = 2)
    {
        Boot("UI", 1);
        // Adds as many kills as the chosen fighter lists under Kills, before the fighter is
        // picked.
        for (int i = 0; i < Scenes.Fighters[fighter].Kills; i++) M.IncrementKill();
        // Each NextChar click steps one fighter on, so the fighter index is also the number of
        // clicks.
        for (int i = 0; i < fighter; i++) Click("AnimationMaster", "NextChar");
        Click("AnimationMaster", "openSceneDirect", "Level1");
        // With frames set to 0, a test can change objects in the new level before any frame has
        // run on them.
        Engine.RunFrames(frames);
    }

    [Fact]
    public void PlayerWalksTurnsJumpsAttacksAndThrowsBomb()
    {
        Level();
        var rb = Get<Rigidbody2D>("Player");
        In("hold", "Horizontal", "-1");
        // Steps up to four single frames until the input shows up in the velocity, so the check
        // does not depend on the frame the input lands.
        for (int i = 0; i < 4 && rb.velocity.x == 0; i++) Engine.RunFrames(1);
        Assert.Equal(-1f, rb.velocity.x, 3);
        // A localScale.x of -1 marks facing left; the last assert sees it go back to 1 after the
        // player turns right.
        Assert.Equal(-1f, P.transform.localScale.x);
        Wait(0.5f);
        Assert.True(X("Player") < -0.6f);
        In("release", "Horizontal");
        foreach (var k in new[] { "Jump", "Vertical" })
        {
            In("hold", k);
            float top = 0, vy = 0;
            // Keeps the highest y and highest upward speed over 20 frames; both the Jump and the
            // Vertical input must give a peak between 1.1 and 1.5 with speed at most 3.
            for (int i = 0; i < 20; i++) { Engine.RunFrames(1); top = System.Math.Max(top, P.transform.position.y); vy = System.Math.Max(vy, rb.velocity.y); }
            In("release", k);
            Wait(1);
            Assert.True(top is > 1.1f and < 1.5f && vy <= 3f, k);
        }
        In("hold", "Fire1");
        Wait(1.5f);
        In("release", "Fire1");
        // Holding Fire1 for 1.5 s leaves exactly two Hit objects.
        Assert.Equal(2, Count("Hit"));
        Assert.Equal(P.WavePos.position.x, X("Hit"), 1);
        In("hold", "Bomb1");
        Wait(1);
        Assert.Equal(1, Count("Bomb"));
        Assert.Equal("9", Text("ClockText"));
        Assert.Contains("Clock: image RGBA(1.000, 1.000, 1.000, 1.000) fill 0.1", Screen());
        In("hold", "Horizontal", "1");
        Engine.RunFrames(3);
        Assert.Equal(1f, P.transform.localScale.x);
    }

    [Fact]
    public void PlayerIgnoresDamageBelowOneAndTints()
    {
        Level();
        var mat = Get<SpriteRenderer>("Player").material;
        // Damage of 0.9 changes neither the health of 120 nor the flash; damage of 10 lowers
        // health to 110 and sets the flash to 1, which is back to 0 after 0.3 s.
        P.TakeDamage(0.9f, Vector2.zero);
        Assert.Equal(120f, P.Health);
        Assert.Equal(0f, mat.GetFloat("_FlashAmount"));
        P.TakeDamage(10, Vector2.zero);
        Assert.Equal(110f, P.Health);
        Assert.Equal(1f, mat.GetFloat("_FlashAmount"));
        Wait(0.3f);
        Assert.Equal(0f, mat.GetFloat("_FlashAmount"));
    }

    [Fact]
    public void PlayerDeathBleedsSpendsOneEnergyAndEndsGame()
    {
        Level();
        var p = P;
        // 120 damage equals the full health, so time slows to 0.1 at once; blood and the Dead flag
        // follow within 0.5 s, and after 3 s more the player is gone, energy is 4 and time is back
        // to 1.
        p.TakeDamage(120, Vector2.zero);
        Assert.Equal(0.1f, Time.timeScale);
        Wait(0.5f);
        Assert.Equal(1, Count("Blood"));
        Assert.True(Get<Animator>("Player").GetBool("Dead"));
        Wait(3);
        Assert.True(p == null);
        Assert.Equal(4, M.GetEnergy());
        Assert.Equal("Game Over\nYou Died!!", Text("Header"));
        Assert.False(Get<Button>("ResumeButton").interactable);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void HealthBarEasesPauseStopsTimeAndMenuLoads()
    {
        Level();
        var bar = Get<Slider>("HealthBar");
        Wait(8);
        // After 8 s the bar has eased up to the full 120; 0.1 s after 40 damage it still shows
        // above 110, and it reaches 80 only after 8 s more.
        Assert.True(bar.maxValue == 120 && bar.value > 119.5f);
        P.TakeDamage(40, Vector2.zero);
        Wait(0.1f);
        Assert.True(bar.value > 110);
        Wait(8);
        Assert.Equal(80f, bar.value, 0);
        Click("InGameUI", "PauseSwitch");
        Assert.Equal("Game Paused", Text("Header"));
        Assert.True(Find("PausePanel").activeSelf && Time.timeScale == 0);
        In("hold", "Horizontal", "1");
        Wait(1);
        // While paused the time scale is 0, so holding right for 1 s leaves the player at x 0;
        // after Escape the same hold carries it past 1.
        Assert.Equal(0f, X("Player"), 3);
        In("key", "Escape");
        Assert.False(Find("PausePanel").activeSelf);
        Wait(1);
        Assert.True(X("Player") > 1);
        In("key", "Escape");
        Click("InGameUI", "OnLoadLevel", "UI");
        Wait(1.5f);
        Assert.Equal("UI", Engine.SceneName);
    }

    [Fact]
    public void RestartReloadsLevelOnlyWithEnergy()
    {
        Level();
        var p = P;
        Click("InGameUI", "PauseSwitch");
        Click("InGameUI", "OnRestart");
        Wait(1.5f);
        Assert.True(p == null && P != null && Time.timeScale == 1);
        // Five UseEnergy calls leave nothing to spend, so the second restart keeps the same player
        // and posts the message.
        for (int i = 0; i < 5; i++) M.UseEnergy();
        p = P;
        Click("InGameUI", "OnRestart");
        Wait(1.5f);
        Assert.True(p != null);
        Assert.Contains(" No Energy To RePlay ! ", Messages);
    }

    [Fact]
    public void BomberPatrolsSpotsChargesAndCastsAFlashThatHoldsThePlayer()
    {
        Level();
        var b = Get<AIBomb>("AIBomb");
        Wait(0.6f);
        // After 0.6 s the bomber patrols past x 10 facing right; the player is then put 4 units
        // ahead of it.
        Assert.True(X("AIBomb") > 10 && b.transform.localScale.x > 0);
        Put("Player", X("AIBomb") + 4);
        b.Flash(0, 0.3f);
        Wait(0.25f);
        Assert.False(b.ActiveIndicator.activeSelf);
        Wait(0.2f);
        // The indicator is still off at 0.25 s after the Flash call and on at 0.45 s, when the
        // walk speed is 6.
        Assert.True(b.ActiveIndicator.activeSelf && b.WalkSpeed == 6);
        Assert.Equal(0, Count("Flash"));
        Wait(1);
        Assert.Equal(1, Count("Flash"));
        Wait(2);
        var c = Get<Image>("Overlay").color;
        Assert.True(c.r == 1 && c.b == 1 && c.a > 0.9f && P.Health == 119);
        Assert.Contains("Overlay: image " + c, Screen());
        // Fire1 is held for 4 s without any Hit appearing; a Hit shows up only in the next 1.5 s.
        In("hold", "Fire1");
        Wait(4);
        Assert.Equal(0, Count("Hit"));
        Wait(1.5f);
        Assert.Equal(1, Count("Hit"));
    }

    [Fact]
    public void ShooterSpotsPlayerAndShoots()
    {
        Level();
        Wait(2.2f);
        Assert.False(Get<AIShoot>("AIShoot").ActiveIndicator.activeSelf);
        // With the camera script off, FollowCamera.pos is expected to stay at zero after the shot.
        Get<FollowCamera>("Main Camera").enabled = false;
        // localScale.x carries the shooter's facing sign, so this puts the player 2 units in front
        // of it whichever way it faces.
        Put("Player", X("AIShoot") + 2 * Find("AIShoot").transform.localScale.x);
        Wait(0.3f);
        Assert.Equal(110f, P.Health);
        Assert.Equal(Vector2.zero, FollowCamera.pos);
        Assert.True(Get<AIShoot>("AIShoot").ActiveIndicator.activeSelf);
    }

    [Fact]
    public void RoutesShooterUTakesPreviousStepWrappingAndBomberSkipsU()
    {
        // Frames are 0 so the new routes are set before either enemy moves.
        Level(0, 0);
        Get<AIShoot>("AIShoot").patrolRoute = "UURL";
        Get<AIBomb>("AIBomb").patrolRoute = "UL";
        var rb = Get<Rigidbody2D>("AIShoot");
        for (int i = 0; i < 4 && rb.velocity.y == 0; i++) Engine.RunFrames(1);
        // The shooter's route starts with U, and its first step moves left while rising: per the
        // test name, U repeats the previous step, and at the start that wraps to the last letter,
        // L.
        Assert.True(rb.velocity.x < 0 && rb.velocity.y > 0);
        Wait(1.3f);
        Assert.Empty(Engine.Errors);
        // The bomber's route UL skips U, so it walks left below x 9.5 with no logged errors.
        Assert.True(X("AIBomb") < 9.5f);
    }

    [Fact]
    public void KnightsFireBombHurtsInRadiusBreaksCratesAndPushesBodies()
    {
        Level();
        // The lamp and Crate1 go near the bomber at about x 12, so that the blast reaches them.
        Put("Lamp", 11.8f, 0.3f);
        Put("Crate1", 12.5f, 0.5f);
        Throw();
        Wait(1.9f);
        Assert.Equal(50f, Get<AIBomb>("AIBomb").Health);
        Wait(0.2f);
        // Health drops from 50 to -50 between 1.9 s and 2.1 s, a fall of 100; the bomber is pushed
        // left and the lamp right.
        Assert.Equal(-50f, Get<AIBomb>("AIBomb").Health);
        Assert.True(Get<Rigidbody2D>("AIBomb").velocity.x < -5 && Get<Rigidbody2D>("Lamp").velocity.x > 0);
        // Crate1 is broken (gray, collider gone) while Crate2, not moved there, stays white.
        Assert.True(Tint("Crate1") == Color.gray && Get<Collider2D>("Crate1") == null && Tint("Crate2") == Color.white);
        Assert.True(Count("Blast") == 1 && FollowCamera.ShakeTime > 0.5f);
    }

    [Fact]
    public void MagesFlashBombHurtsOneAndHoldsShooterFireForItsTime()
    {
        Level(1);
        // Two frames of walking left before the throw change where the bomb lands.
        In("hold", "Horizontal", "-1");
        Engine.RunFrames(2);
        In("release", "Horizontal");
        Throw();
        Wait(2.1f);
        Assert.Equal(49f, Get<AIShoot>("AIShoot").Health);
        Put("Player", X("AIShoot") - 2);
        Wait(3.5f);
        // Health is 80 after 3.5 s and only reaches 70 after 3.4 s more.
        Assert.Equal(80f, P.Health);
        Wait(3.4f);
        Assert.Equal(70f, P.Health);
    }

    [Fact]
    public void RoguesPoisonTicksEverySecondForItsTime()
    {
        Level(2);
        Throw();
        // The damage is set to 3 right after the throw; 2.1 s later one tick has taken health from
        // 50 to 47, and 2 s later two more ticks bring it to 41.
        Find("Poison").GetComponent<PoisonBomb>().Damage = 3;
        var b = Get<AIBomb>("AIBomb");
        Wait(2.1f);
        Assert.Equal(47f, b.Health);
        Wait(2);
        Assert.Equal(41f, b.Health);
        Wait(12);
        var h = b.Health;
        // The range allows for when the last tick falls, and the check 2 s later shows that the
        // ticks have stopped.
        Assert.InRange(h, 11, 14);
        Wait(2);
        Assert.Equal(h, b.Health);
    }

    [Fact]
    public void RangersSplinterBombFlingsTwentyShards()
    {
        Level(3);
        Throw();
        var sp = Find("Splinter");
        Wait(0.9f);
        Assert.Equal(0, Count("Shard"));
        Wait(0.2f);
        // No shard exists at 0.9 s, and at 1.1 s twenty shards are moving faster than 1; the
        // Splinter object is gone a second later.
        Assert.Equal(20, Engine.Live().Count(g => g.name == "Shard" && g.GetComponent<Rigidbody2D>().velocity.sqrMagnitude > 1));
        Wait(1);
        Assert.True(sp == null);
    }

    [Fact]
    public void SwitchBreaksItsCratesOnePerIntervalThenShowsDone()
    {
        Level();
        Put("Player", 3);
        Wait(0.6f);
        // 0.6 s after the player reaches x 3, only the first crate has broken; the gradient shows
        // the used part grey at key 0 and the rest red up to key 7.
        Assert.True(Tint("Crate1") == Color.gray && Tint("Crate2") == Color.white);
        var keys = Get<LineRenderer>("Switch").colorGradient.colorKeys;
        Assert.True(keys[0].color == Color.grey && keys[7].color == Color.red);
        Wait(1.1f);
        // 1.1 s later the third crate has broken, every key is grey and the sprite reads
        // SwitchDone; a second after that the Switch component is gone.
        Assert.True(Get<Collider2D>("Crate3") == null && Tint("Crate3") == Color.gray);
        Assert.All(Get<LineRenderer>("Switch").colorGradient.colorKeys, k => Assert.Equal(Color.grey, k.color));
        Assert.Equal("SwitchDone", Get<SpriteRenderer>("Switch").sprite.name);
        Wait(1);
        Assert.Null(Get<Switch>("Switch"));
    }

    [Fact]
    public void CrateBreaksOnlyAtZeroHealthAndOnce()
    {
        Level();
        var c = Get<Destructible>("Crate1");
        // 38.5 leaves the crate standing and 0.5 more breaks it, so the crate breaks only when
        // these amounts reach its health; the later call of 10 adds no second Debris.
        c.SelfDestruct(38.5f);
        Engine.RunFrames(1);
        Assert.True(Tint("Crate1") == Color.white && Get<Collider2D>("Crate1") != null);
        c.SelfDestruct(0.5f);
        Engine.RunFrames(1);
        Assert.True(Tint("Crate1") == Color.gray && Get<Collider2D>("Crate1") == null);
        c.SelfDestruct(10);
        Assert.Equal(1, Count("Debris"));
    }

    [Fact]
    public void SpawnerDropsRocksWhileSomethingStaysInIt()
    {
        Level();
        Wait(1);
        Assert.Equal(0, Count("Rock"));
        Put("Player", -4);
        // Nothing is in the spawner for the first second, so no rock falls; with the player at x
        // -4, one rock appears between 0.45 s and 0.6 s, over the player.
        Wait(0.45f);
        Assert.Equal(0, Count("Rock"));
        Wait(0.15f);
        Assert.Equal(1, Count("Rock"));
        Assert.Equal(-4f, X("Rock"), 1);
    }

    [Fact]
    public void CameraLeadsPlayerInsideBoundsShakesAndKicks()
    {
        Level();
        var cam = Find("Main Camera").transform;
        Wait(4);
        // With the player at rest near x 0, the camera settles 3 units ahead at x 3 and at height
        // 2.77.
        Assert.True(Mathf.Abs(cam.position.x - 3) < 0.05f);
        Assert.Equal(2.77f, cam.position.y, 2);
        var x = cam.position.x;
        FollowCamera.ShakeTime = 0.5f;
        Wait(0.1f);
        Assert.True(Mathf.Abs(cam.position.x - x) > 0.02f);
        Wait(3);
        x = cam.position.x;
        P.MilliWeapon = false;
        In("hold", "Fire1");
        Engine.RunFrames(3);
        // With MilliWeapon off, firing pulls the camera back more than 0.2 within three frames.
        Assert.True(cam.position.x < x - 0.2f);
        In("release", "Fire1");
        In("hold", "Horizontal", "-1");
        Engine.RunFrames(3);
        In("release", "Horizontal");
        Wait(4);
        // After the player turns left, the camera settles 3 units to the player's left.
        Assert.True(Mathf.Abs(cam.position.x - X("Player") + 3) < 0.05f);
        Put("Player", 28);
        Wait(6);
        // With the player at 28 the camera stops at 19.74, its bound, instead of following.
        Assert.Equal(19.74f, cam.position.x, 2);
    }

    [Fact]
    public void RopeFollowsLampBirdTakesOffAndEditorToolsLeaveAtLoad()
    {
        Level();
        Assert.True(Get<TileManager>("TileManager") == null && Get<TileManagerSL>("TileManagerSL") == null && Get<MapGizmo>("MapGizmo") == null);
        Assert.Equal(0, Count("SwitchSetter"));
        Wait(2);
        var rope = Get<LineRenderer>("Rope");
        // The rope runs from the fixed point (-2, 5, 0) to the lamp, which hangs below y 0.5.
        Assert.True(rope.GetPosition(0) == new Vector3(-2, 5, 0) && rope.GetPosition(1) == Find("Lamp").transform.position);
        Assert.True(Find("Lamp").transform.position.y < 0.5f);
        Put("Player", 1.5f);
        Wait(1);
        // Within a second of the player reaching x 1.5, the bird is above y 3.
        Assert.True(Find("Bird").transform.position.y > 3);
    }
}
