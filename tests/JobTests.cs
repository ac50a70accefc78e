/*
 * Plays the game from boot to match end through the Game helpers, feeding input lines and checking
 * the lines the game prints, such as Sprite, Text, Scene, Sound and Screen, or the fields of named
 * components. Each test starts over with Start or Match, because all tests share one static world.
 * The menu's number switcher starts at 5: one A press gives 4, three give 2, four give 1 and two D
 * presses give 7, and the tests below count from that. Projectiles are counted by a name prefix
 * ending in "(", which matches only their clones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>One test for each job of the game, run from the start as a player would.</summary>
public class JobTests
{
    [Fact]
    public void Characters_ChosenInTheMenuReachTheMatch()
    {
        // Clicking Player1Select with D moves player one's choice on by one, to Bolt. Bolt must
        // then show on the switcher, on the name label and on Player1's sprite once the match
        // loads, while player two keeps Luna.
        string shown = Start("click:Player1Select D", "click:Play", "");
        Assert.Contains("Sprite Player1Select: Bolt", shown);
        Assert.Contains("Text Name1: Bolt", shown);
        Assert.Contains("Text Name2: Luna", shown);
        Assert.Contains("Sprite Player1: Bolt", shown);
    }

    [Fact]
    public void Stage_ChosenInTheMenuIsLoaded()
    {
        string shown = Start("click:Stage D", "click:Play", "");
        Assert.Contains("Sprite Stage: Night", shown);
        Assert.Contains("Scene Night", shown);
        Assert.Contains("Sprite Fons1: Stars", shown);
    }

    [Fact]
    public void Options_WindowedModeAndNumber()
    {
        // Boot sets 1280x720 in full screen; clicking Windowed with D turns full screen off, and A
        // then turns it on again.
        Assert.Contains("Screen 1280x720 fullscreen True", Start(""));
        Assert.Contains("Screen 1280x720 fullscreen False", Play("click:Windowed D"));
        Assert.Contains("Screen 1280x720 fullscreen True", Play("", "A"));
        // Mode D switches to Lives. Number D, a release, then D again takes the number from 5 to
        // 7, and that number reaches both players' lives.
        string shown = Play(new[] { "click:Mode D", "", "click:Number D", "", "D", "click:Play", "" });
        Assert.Contains("Text ModeLabel: Lives", shown);
        Assert.Contains("Text NumberLabel: 7", shown);
        Assert.Contains("Text Lives1: Lives 7", shown);
        Assert.Contains("Text Lives2: Lives 7", shown);
    }

    [Fact]
    public void Settings_VolumeResolutionAndQuality()
    {
        Start("");
        // Slider level 7 reaches the menu's source as volume 0.7 and level 0 gives 640x360.
        // Quality 10 is clamped by the slider to its maximum, so both the printed quality and the
        // slider's value are 5.
        string shown = Play("slide:Volume=7", "slide:Resolution=0", "slide:Quality=10");
        Assert.Contains("Volume Menu: 0.7", shown);
        Assert.Contains("Screen 640x360 fullscreen True", shown);
        Assert.Contains("Quality 5", shown);
        Assert.Equal(5, Get<Slider>("Quality").value);
    }

    [Fact]
    public void Play_HandsTheChoicesToDataControllerAndLoadsTheStage()
    {
        // Expected values: Mode D gives lives mode, so gameModeTimeAttack is false. Number A gives
        // 5 - 1 = 4. Player2Select D moves player two from 1 to 2, and player one keeps 0. With no
        // stage chosen, the scene is JamGame.
        string shown = Start("click:Mode D", "", "click:Number A", "click:Player2Select D", "click:Play", "");
        Assert.Contains("Scene JamGame", shown);
        var data = Get<DataController>("DataController");
        Assert.Equal((0, 2, false, 4), (data.p1Character, data.p2Character, data.gameModeTimeAttack, data.num));
    }

    [Fact]
    public void Exit_Quits()
    {
        Assert.Contains("Quit", Start("click:Exit"));
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void MoveAndJump_WalkJumpOnlyFromTheGroundAndStayInView()
    {
        // Match has already played 180 frames, so both players stand on the ground, with player
        // one's centre at 0.6, and walking right for 120 frames must take player one past x = -5.
        Match();
        float ground = At("Player1").y;
        Assert.Equal(0.6f, ground, 3);
        Play("120 D");
        Assert.True(At("Player1").x > -5);

        // A second press in the air, with control, adds nothing: the top is one jump's.
        var body = Get<Rigidbody2D>("Player1");
        float top = ground;
        bool again = false;
        Play("W");
        for (int i = 0; i < 120; i++)
        {
            // The second W is sent once, from frame 10 on, and only while the body still moves
            // vertically and is not frozen by lag, so the press that must be refused really
            // arrives in the air with control. The top is then checked against a range of 1 to 3.6
            // above the ground.
            bool press = !again && i >= 10 && body.velocity.y != 0 && body.constraints != RigidbodyConstraints2D.FreezePosition;
            again |= press;
            Play(press ? "W" : "");
            top = Math.Max(top, At("Player1").y);
        }
        Assert.True(again);
        Assert.InRange(top, ground + 1, ground + 3.6f);

        Play("300 A");
        // After 300 frames of walking left, player one's viewport x must not fall below the left
        // edge, allowing 0.01 for rounding.
        Assert.True(Camera.main.WorldToViewportPoint(At("Player1")).x > -0.01f);
    }

    [Fact]
    public void Fire_EachWeaponAndQSwitches()
    {
        Match();
        foreach (var prefab in new[] { "Bullet(", "Grenade(", "SpreadBullet(", "BurstBullet(" })
        {
            // Space is held for up to 60 frames until the current weapon's projectile appears, and
            // the spread weapon must put out exactly 3. Q then moves on to the next weapon in this
            // order.
            Assert.True(Until(() => Count(prefab) > 0, 60, "Space"), prefab);
            if (prefab == "SpreadBullet(")
                Assert.Equal(3, Count(prefab));
            Play("Q");
        }
        // The bullet went left, out of the view.
        Assert.Equal(0, Count("Bullet("));

        // Q comes round to the bullet again and leaves player two's weapon; right shift switches that.
        Assert.True(Until(() => Count("Bullet(") > 0, 60, "Space"));
        // Player one's Q presses leave player two on weapon 0. One RightShift gives 1, and two
        // more presses, each after a release, bring it back to 0.
        var two = Get<PlayerScript2>("Player2");
        Assert.Equal(0, two.equipedWeapon);
        Play("RightShift");
        Assert.Equal(1, two.equipedWeapon);
        Play("", "RightShift", "", "RightShift");
        Assert.Equal(0, two.equipedWeapon);
    }

    [Fact]
    public void Hits_CostHealthKnockUpAndDeathRespawnsBoth()
    {
        Match();
        var one = Get<PlayerScript>("Player1");
        // Player two fires for 24 frames. Within 60 more frames player one's health must fall from
        // 3 to 2, with the hit sound. The bullet must be gone, and player one must be lifted above
        // y = 1.
        Play("24 RightControl");
        Assert.True(Until(() => one.healthp1 < 3, 60));
        Assert.Equal(2, one.healthp1);
        Assert.Contains("Sound AudioManager: Hit", Shown);
        Assert.Equal(0, Count("Bullet("));
        Assert.True(Until(() => At("Player1").y > 1, 60), "knocked up");

        // Player two keeps firing for up to 900 frames until its score reaches 1. The death must
        // restore player one's health to 3 and put both players above y = 2.
        Assert.True(Until(() => Get<PlayerScript2>("Player2").Livesp2 == 1, 900, "RightControl"));
        Assert.Equal(3, one.healthp1);
        Assert.True(At("Player1").y > 2 && At("Player2").y > 2, "both back at their respawn points");

        // A death pit kills player two, a point for player one, and stays.
        var pit = new GameObject("DeathPit") { tag = "DeathPit" }.AddComponent<BoxCollider2D>();
        (pit.transform.position, pit.size, pit.isTrigger) = (At("Player2"), new Vector2(1, 2), true);
        // The trigger is placed over player two, so within 10 frames player one scores 1, and the
        // pit must still exist afterwards.
        Assert.True(Until(() => one.Livesp1 == 1, 10));
        Assert.NotNull(GameObject.Find("DeathPit"));
    }

    [Fact]
    public void LivesMode_EndsWhenAPlayerHasNoneAndTheMenuComesBack()
    {
        // Lives mode with three A presses gives 5 - 3 = 2 lives each. The winner must appear only
        // at 0 lives. The menu must not load within 590 frames, but must load within 20 more.
        Match(new[] { "click:Mode D", "" }.Concat(new[] { "click:Number" }).Concat(Presses("A", 3)).ToArray());
        var one = Get<PlayerScript>("Player1");
        Assert.Equal(2, one.Livesp1);
        Assert.True(Until(() => Shown.Contains("Text Lives1: Lives 1"), 900, "RightControl"));
        Assert.DoesNotContain("Active Winner: True", Shown);
        Assert.True(Until(() => Shown.Contains("Text Lives1: Lives 0"), 900, "RightControl"));
        Assert.Contains("Sprite Winner: Player 2 wins", Shown);
        Assert.Contains("Active Winner: True", Shown);
        Assert.DoesNotContain("Scene Menu", Play("590"));
        Assert.Contains("Scene Menu", Play("20"));
    }

    [Fact]
    public void TimeAttack_TimerCountsDownKillsScoreAndTheWinnerShows()
    {
        // Four A presses set one minute, and the 180 frames of Match already bring it to 0:57.
        // Here Livesp2 counts player two's kills while Livesp1 stays 0. At 60 frames a second,
        // 3600 frames run the clock out, and the menu follows within 600 frames.
        string shown = Match(new[] { "click:Number" }.Concat(Presses("A", 4)).ToArray());
        Assert.Contains("Text Time: 1:00", shown);
        Assert.Contains("Text Time: 0:57", shown);
        Assert.True(Until(() => Get<PlayerScript2>("Player2").Livesp2 == 1, 900, "RightControl"));
        Assert.Equal(0, Get<PlayerScript>("Player1").Livesp1);
        shown = Play("3600");
        Assert.Contains("Text Time: 0:00", shown);
        Assert.Contains("Sprite Winner: Player 2 wins", shown);
        Assert.Contains("Active Winner: True", shown);
        Assert.Contains("Scene Menu", Play("600"));
    }

    [Fact]
    public void Hud_ShowsScoreAmmoNamesAndTime()
    {
        // After Match's 180 frames the five-minute clock reads 4:59; the starting weapon shows
        // ammo as "--". A changed ammop1 must show on the next frame.
        string shown = Match();
        foreach (var line in new[] { "Lives1: Score: 0", "Lives2: Score: 0", "Ammo1: Ammo: --", "Ammo2: Ammo: --", "Name1: Rex", "Name2: Luna", "Time: 4:59" })
            Assert.Contains("Text " + line, shown);
        Get<PlayerScript>("Player1").ammop1 = 2;
        Assert.Contains("Text Ammo1: Ammo: 2", Play(""));
    }

    [Fact]
    public void Camera_FollowsZoomsMovesTheBackgroundsAndStaysAboveTheBottom()
    {
        Match();
        var cam = Camera.main;
        // On landing the view is 6 high, half its height, and its bottom edge stays above -3. The
        // camera sits midway between the players. The two backgrounds follow at 1/6 and 1/2 of its
        // x, and after player one walks left for 300 frames the size reaches 8.
        Assert.Equal(6, cam.orthographicSize, 2);
        Assert.True(cam.transform.position.y - cam.orthographicSize >= -3.01f);
        Play("30 D", "30");
        float middle = (At("Player1").x + At("Player2").x) / 2;
        Assert.Equal(middle, cam.transform.position.x, 1);
        Assert.Equal(cam.transform.position.x / 6, At("Fons1").x, 0.1);
        Assert.Equal(cam.transform.position.x / 2, At("Fons2").x, 0.1);
        Play("300 A");
        Assert.Equal(8, cam.orthographicSize);
    }

    [Fact]
    public void Lag_FreezesAtRandomAndGivesControlBackWithASound()
    {
        Match();
        var body = Get<Rigidbody2D>("Player1");
        var frozen = new StringBuilder();
        // One mark a frame: '#' while player one is frozen, 'g' on a free frame that printed
        // Glitch, '.' otherwise, with D pressed every other frame. While frozen, x must not
        // change.
        for (int i = 0; i < 900; i++)
        {
            bool wasFrozen = body.constraints == RigidbodyConstraints2D.FreezePosition;
            float x = At("Player1").x;
            string frame = Play(i % 2 == 0 ? "D" : "");
            if (wasFrozen)
                Assert.Equal(x, At("Player1").x);
            frozen.Append(body.constraints == RigidbodyConstraints2D.FreezePosition ? '#' : frame.Contains("Glitch") ? 'g' : '.');
        }
        // Whole freezes and whole waits between them; control comes back with the sound.
        var runs = Regex.Matches(frozen.ToString(), "(?<=[.g])#+(?=[.g])").Select(m => m.Length).ToList();
        var gaps = Regex.Matches(frozen.ToString(), "(?<=#)[.g]+(?=#)").Select(m => m.Length).ToList();
        Assert.True(runs.Count >= 2);
        Assert.All(runs, r => Assert.InRange(r, 11, 48));
        Assert.All(gaps, g => Assert.InRange(g, 1, 242));
        Assert.DoesNotContain("#.", frozen.ToString());

        // The move keys start late: 0.05 to 0.1 s after a fresh press.
        var one = Get<PlayerScript>("Player1");
        // A release, a fresh D, then D held: the move must be delayed, unless that frame ended a
        // freeze. After 6 more frames, a delay remains only while frozen.
        string second = Play("", "D", "D");
        Assert.True(one.DelayMovement || second.Contains("Glitch"), "held back, unless a freeze just ended");
        Play("6 D");
        Assert.Equal(body.constraints == RigidbodyConstraints2D.FreezePosition, one.DelayMovement);
    }

    [Fact]
    public void Sound_EffectsWithinTheirRangesAndMusicOnItsOwnSource()
    {
        Match();
        // The music source plays Music, and a jump's volume and pitch must lie within 0.8 to 1 and
        // 0.9 to 1.1. The music clip must stay unchanged after the jump sound.
        var sound = Get<SoundManager>("AudioManager");
        Assert.True(sound.musicSource.isPlaying);
        Assert.Equal("Music", sound.musicSource.clip.name);
        var jump = Regex.Match(Play("W", "60"), @"Sound AudioManager: Jump volume ([\d.]+) pitch ([\d.]+)");
        Assert.True(jump.Success);
        Assert.InRange(float.Parse(jump.Groups[1].Value, CultureInfo.InvariantCulture), 0.8f, 1);
        Assert.InRange(float.Parse(jump.Groups[2].Value, CultureInfo.InvariantCulture), 0.9f, 1.1f);
        Assert.Equal("Music", sound.musicSource.clip.name);
    }
}
