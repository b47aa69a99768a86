/*
 * Drives Program.Run with command lines through the level and shop scenes, then checks the stored
 * prefs, scene name, active objects and script fields. Prefs and the banner flag are static, so
 * the constructor resets them; each "load" rebuilds the scene objects. Stored reads a pref as a
 * boxed value, so the expected type matters: 0 and 0f are not equal.
 */
using UnityEngine;
using Xunit;

/// <summary>The five scripts, played through the example's scenes and commands.</summary>
public class ScriptTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this runs before each one.
    /// </summary>
    public ScriptTests()
    {
        PlayerPrefs.values.Clear();
        Ads.instance.bannerHidden = false;
    }

    /// <summary>
    /// Null means the key was never written.
    /// </summary>
    static object Stored(string key) => PlayerPrefs.values.GetValueOrDefault(key);
    static void Play(params string[] lines) => Array.ForEach(lines, line => Program.Run(line));

    static void AssertGameOver(string how)
    {
        Assert.Equal("Game Over", Application.loadedLevelName);
        Assert.Equal(how, Stored("GameOver"));
    }

    [Fact]
    public void LevelStartSetsTimeAndVehicleAndHidesTheBanner()
    {
        Play("set Level 1", "set Vehicle 3", "load Level");
        var hud = Program.Find<HudCameraScript>();
        Assert.Equal(120, hud.totalTime);
        Assert.Same(hud.Vehicle3, hud.Vehicle);
        Assert.Equal(new[] { "Vehicle3" }, GameObject.scene.Where(g => g.tag == "car" && g.activeSelf).Select(g => g.name));
        Assert.True(Ads.instance.bannerHidden);
    }

    [Theory]
    [InlineData(0, 300)]
    [InlineData(21, 180)]
    public void OtherLevelsAndVehiclesKeepTheirOwnValues(int level, float time)
    {
        // Vehicle 5 matches no vehicle, so none is chosen or shown.
        Play($"set Level {level}", "set Vehicle 5", "load Level");
        var hud = Program.Find<HudCameraScript>();
        Assert.Equal(time, hud.totalTime);
        Assert.Null(hud.Vehicle);
        Assert.DoesNotContain(GameObject.scene, g => g.tag == "car" && g.activeSelf);
    }

    [Fact]
    public void TimerRunsDownThroughTheTiersThenTimesUp()
    {
        // The four waits add to 30 + 30 + 25 + 34.9 = 119.9 s, still in the level; 0.2 s more
        // passes the 120 s limit. The ranges allow for float drift over thousands of frames.
        Play("set Level 1", "set batterypower3 1", "set coins 4", "load Level", "wait 30");
        var hud = Program.Find<HudCameraScript>();
        Assert.InRange(hud.mytime, 89.9f, 90.1f);
        Assert.Equal(150, hud.earning);
        Play("wait 30");
        Assert.InRange(hud.timeBarValue, 0.499f, 0.5f);
        Assert.Equal(120, hud.earning);
        Play("wait 25");
        Assert.Equal(90, hud.earning);
        Play("wait 34.9");
        Assert.Equal("Level", Application.loadedLevelName);
        Play("wait 0.2");
        AssertGameOver("TimeUp");
        Assert.Equal(0, Stored("Earning"));
        Assert.Equal(0, Stored("Time"));
    }

    [Theory]
    [InlineData(0.5f, 120)]
    [InlineData(0.3f, 90)]
    [InlineData(0.95f, 7)]
    public void PausedLevelKeepsItsTimeAndPaysByTier(float bar, int earning)
    {
        Play("set Level 1", "load Level");
        var hud = Program.Find<HudCameraScript>();
        var time = hud.mytime;
        // While paused the clock stands still, yet earning is still set by the bar's tier; at 0.95
        // the preset 7 is kept.
        hud.isPause = true;
        hud.timeBarValue = bar;
        hud.earning = 7;
        Play("wait 1");
        Assert.Equal(time, hud.mytime);
        Assert.Equal(earning, hud.earning);
    }

    [Fact]
    public void PedalTouchesPressAndRelease()
    {
        Play("load Level", "touch race began");
        // The two pedals store floats: releasing the throttle clears the handbrake as well.
        Assert.Equal(1f, Stored("throttle"));
        Assert.Null(Stored("handbrake"));
        Play("touch break-reverse normal began");
        Assert.Equal(1f, Stored("handbrake"));
        Play("touch race ended");
        Assert.Equal(0f, Stored("throttle"));
        Assert.Equal(0f, Stored("handbrake"));
    }

    [Fact]
    public void CrashEndingsClearTheRunAtOnceOrAfterTheDelay()
    {
        Play("set coins 4", "load Level", "call HUD WaitAndExecuteFunction 3", "wait 2.9");
        Assert.Equal("Level", Application.loadedLevelName);
        Play("wait 0.2");
        AssertGameOver("Crash");
        Assert.Equal(0, Stored("Earning"));
        // The constructor runs once per test, so the second run clears prefs itself.
        PlayerPrefs.values.Clear();
        Play("set coins 4", "load Level", "call HUD gameOverFunction");
        AssertGameOver("Crash");
        Assert.Equal(0, Stored("Earning"));
        Assert.Equal(0, Stored("Time"));
    }

    [Fact]
    public void BatteryDrainsWarnsRefillsAndEndsEmpty()
    {
        Play("load Level", "wait 10");
        var bar = Program.Find<lowbattery>().transform;
        // About 0.1 is lost in 10 s. Refilling with float batterycatch restores the exact full
        // width and writes it back as 0f.
        Assert.InRange(bar.localScale.x, 0.421f, 0.424f);
        Assert.Equal(0, Stored("lowbatterysound"));
        Play("set batterycatch 1.0", "wait 0.02");
        Assert.Equal(0.5229497f, bar.localScale.x);
        Assert.Equal(0f, Stored("batterycatch"));
        Play("wait 43");
        Assert.Equal(1, Stored("lowbatterysound"));
        Play("wait 10");
        AssertGameOver("Crash");
    }

    [Fact]
    public void FirstBoughtAndUnusedBoosterSlowsTheDrain()
    {
        Play("set batterypower1 1", "set batterypowerused1 1", "set batterypower2 1", "set batterypower3 1", "load Level", "wait 9.98");
        // With booster 1 used, the drop over 499 frames is about a third of the drop without
        // boosters.
        Assert.InRange(0.5229497f - Program.Find<lowbattery>().transform.localScale.x, 0.0332f, 0.0335f);
    }

    [Fact]
    public void CoinsShowAndStoreTheirMoney()
    {
        Play("set coins 4", "load Level");
        Assert.Equal("132", Program.Find<TextMesh>().text);
        Assert.Equal(132, Stored("Earning"));
    }

    [Fact]
    public void BuyingABoosterWithExactlyItsPrice()
    {
        // Exactly 1000 buys the 2x booster and leaves 0; the "bought" sound comes only after about
        // 2 s.
        Play("set totalmoney 1000", "load Booster Shop", "click 2x-01");
        Assert.Equal(0, Stored("totalmoney"));
        Assert.Equal(1, Stored("batterypower1"));
        Assert.Equal(0, Stored("batterypowerused1"));
        Assert.Equal("2X", Stored("batterynumber"));
        Assert.False(Program.Find("2x-01").activeSelf);
        var sounds = Program.Find<AudioSource>().played;
        Play("wait 1.9");
        Assert.Equal(new[] { "click" }, sounds.Select(clip => clip.name));
        Play("wait 0.2");
        Assert.Equal(new[] { "click", "bought" }, sounds.Select(clip => clip.name));
    }

    [Fact]
    public void TooLittleMoneyOpensTheDialogUntilTwoSecondsOrOk()
    {
        // 1999 is too little for 3x-01; the dialog closes after 2 s, and after a later click, Ok
        // leaves it closed.
        Play("set totalmoney 1999", "load Booster Shop", "click 3x-01");
        var dialog = Program.Find("dialog");
        Assert.True(dialog.activeSelf);
        Assert.Equal(1999, Stored("totalmoney"));
        Assert.Null(Stored("batterypower2"));
        Play("wait 1.9");
        Assert.True(dialog.activeSelf);
        Play("wait 0.2");
        Assert.False(dialog.activeSelf);
        Play("click 4x-01", "click Ok Button");
        Assert.False(dialog.activeSelf);
    }

    [Fact]
    public void ShopHidesUsedBoostersAndGoesBack()
    {
        // A used booster is hidden; a bought but unused one stays visible.
        Play("set batterypower2 1", "set batterypowerused2 1", "set batterypower3 1", "load Booster Shop");
        Assert.False(Program.Find("3x-01").activeSelf);
        Assert.True(Program.Find("4x-01").activeSelf);
        Play("click back-01");
        Assert.Equal("Vehicle Selection", Application.loadedLevelName);
    }

    [Fact]
    public void WaterEndsTheRunOfACarOnly()
    {
        // "race" has a collider but no "car" tag, so it does not end the run.
        Play("load Level", "enter race");
        Assert.Null(Stored("GameOver"));
        Play("enter Vehicle1");
        AssertGameOver("Crash");
    }
}
