/*
 * Checks the limits the menu and match rest on: switcher bounds and shared characters, the
 * resolution slider's five sizes, the one-way platform, grenade hits and fuses, the pickup, and a
 * sound event's random ranges, clip index, wait and glitch.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>The rules the jobs rest on, where a fault would hide.</summary>
public class RuleTests
{
    [Fact]
    public void Switchers_StayWithinTheirBounds()
    {
        // Eight D presses from 5 stop at 11, not 13, and twelve A presses stop at 1. The IsActive
        // log line is removed so that the number label's line is the last one.
        string shown = Start(new[] { "click:Number" }.Concat(Presses("D", 8)).ToArray());
        Assert.Contains("Text NumberLabel: 11\n", shown);
        Assert.DoesNotContain("Text NumberLabel: 12", shown);
        shown = Play(Presses("A", 12));
        Assert.EndsWith("Text NumberLabel: 1\n", shown.Replace("Log IsActive: NUM\n", ""));

        // Player one skips Luna, held by player two, and stays on the last character.
        Play("click:Player1Select D", "", "D", "");
        Assert.Equal(2, Get<PlayerSwitcher>("Player1Select").current);
        // Player two, on 1, cannot move onto 2 while player one holds it, so it stays at 1; A then
        // gives 0.
        Play("click:Player2Select D", "");
        Assert.Equal(1, Get<PlayerSwitcher>("Player2Select").current);
        Play("A");
        Assert.Equal(0, Get<PlayerSwitcher>("Player2Select").current);

        // The stage switcher does not wrap round.
        Assert.Contains("Scene Night", Play("click:Stage D", "", "D", "click:Play"));
    }

    [Fact]
    public void ResolutionSlider_FiveSizesAndOtherValuesKeepTheLast()
    {
        Start("");
        // Levels 0, 1, 3, 4, 2 give these five sizes, ending at 1280x720. Level 7, allowed once
        // maxValue is 9, prints no Screen line and keeps 1280x720.
        var sizes = new[] { "640x360", "960x540", "1600x900", "1920x1080", "1280x720" };
        var levels = new[] { 0, 1, 3, 4, 2 };
        for (int i = 0; i < sizes.Length; i++)
            Assert.Contains($"Screen {sizes[i]} fullscreen True", Play($"slide:Resolution={levels[i]}"));
        Get<Slider>("Resolution").maxValue = 9;
        Assert.DoesNotContain("Screen", Play("slide:Resolution=7"));
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
    }

    [Fact]
    public void OneWayPlatform_LetsAPlayerUpThroughItAndCarriesIt()
    {
        Match();
        // Player one walks right until under the platform, then jumps up through it from below.
        // Within 180 frames it must come to rest on top, with no vertical speed.
        Assert.True(Until(() => At("Player1").x > -1, 300, "D"));
        Play("W");
        var body = Get<Rigidbody2D>("Player1");
        // Landed on the platform's top (2.5), half the player's height above it.
        Assert.True(Until(() => System.Math.Abs(At("Player1").y - 3.1f) < 0.001f && body.velocity.y == 0, 180));
    }

    [Fact]
    public void Grenade_ExplodesOnAPlayerForThreeHealthAndScores()
    {
        Match();
        // With flipX false player one faces right, towards player two. Q selects the grenade,
        // fired for 24 frames, and the explosion must score one point for player one.
        Assert.True(Until(() => !Get<SpriteRenderer>("Player1").flipX, 120, "D"), "player one faces player two");
        string shown = Play("Q", "24 Space", "60");
        Assert.Contains("Sound AudioManager: Explosion", shown);
        Assert.Equal(0, Count("Grenade("));
        Assert.Equal(1, Get<PlayerScript>("Player1").Livesp1);
    }

    [Fact]
    public void Grenade_ExplodesAfterOneSecondWhenItMeetsNoPlayer()
    {
        Match();
        GameObject.Find("Player1").transform.position = new Vector3(-10, 0.6f, 0);
        GameObject.Find("Player2").transform.position = new Vector3(10, 0.6f, 0);
        // With the players 20 apart, player two selects the grenade with RightShift and fires
        // once. It must not explode within 50 frames but must within 15 more, about one second at
        // 60 frames a second. Nobody scores.
        Play("30", "RightShift", "24 RightControl");
        Assert.Equal(1, Count("Grenade("));
        Assert.DoesNotContain("Explosion", Play("50"));
        Assert.Contains("Sound AudioManager: Explosion", Play("15"));
        Assert.Equal(0, Count("Grenade("));
        Assert.Equal(1, Count("Explosion("));
        Assert.Equal((0, 0), (Get<PlayerScript>("Player1").Livesp1, Get<PlayerScript2>("Player2").Livesp2));
    }

    [Fact]
    public void Pickup_GivesARandomWeaponAndGoes()
    {
        Match();
        var one = Get<PlayerScript>("Player1");
        // Player one walks right for up to 300 frames until the pickup is gone; the weapon it
        // gives must be between 0 and 3.
        Assert.True(Until(() => GameObject.Find("Pickup") == null, 300, "D"));
        Assert.InRange(one.equipedWeapon, 0, 3);
    }

    [Fact]
    public void SoundEvent_RangesWaitForSoundClipIndexAndGlitch()
    {
        Match();
        var hit = Get<SoundManager>("AudioManager").Sounds[4];
        var source = new GameObject("Speaker").AddComponent<AudioSource>();
        hit.clips = new[] { hit.clips[0], new AudioClip { name = "Hit 2", length = 0.2f } };
        // Twenty random plays must each fall within the event's ranges. Play with 2 selects the
        // second clip, the added "Hit 2" of 0.2 s.
        for (int i = 0; i < 20; i++)
        {
            hit.Play(source);
            Assert.InRange(source.volume, hit.volume.minValue, hit.volume.maxValue);
            Assert.InRange(source.pitch, hit.pitch.minValue, hit.pitch.maxValue);
        }
        hit.Play(source, 2);
        Assert.Equal("Hit 2", source.clip.name);

        // With waitForSound set, playing clip 1 while Hit 2 still sounds leaves it. After 15
        // frames PlayGlitch sets the pitch to five times its maximum and starts the source.
        hit.waitForSound = true;
        hit.Play(source, 1);
        Assert.Equal("Hit 2", source.clip.name);
        Play("15");
        hit.PlayGlitch(source);
        Assert.Equal(hit.pitch.maxValue * 5, source.pitch);
        Assert.True(source.isPlaying);
    }
}
