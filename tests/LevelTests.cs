/*
 * Each test builds a fresh Player, loads a level, and drives it with the same text lines Main
 * reads. It asserts on the report, CarMain's statics, Time, PlayerPrefs and the ad counters. Taps
 * are screen pixels from the top left, matched against button rectangles. Touches are pixels from
 * the bottom left, with the accelerator on the right and the brake on the left. An expected report
 * fragment lists the names GUI.drawn recorded, in drawing order.
 */
using UnityEngine;
using Xunit;

/// Plays levels through the example's input lines, as a user would.
public class LevelTests
{
    /// A level with the start button pressed after the hint's 2 s.
    static Player Started(int level = 1)
    {
        Player player = new Player();
        player.Load(level);
        // 25 frames pass, so the tap's own frame ends at time 2.6.
        player.Do("wait 2.5");
        player.Do("tap 530 480");
        return player;
    }

    [Fact]
    public void LevelStart_ResetsFlags_RequestsInterstitial_SavesLevel_SetsTargets()
    {
        // The flags are set beforehand so the assertions show that Load resets them.
        CarMain.missionfailed = true;
        CarMain.pause = true;
        Time.timeScale = 0;
        Player player = new Player();
        player.Load(3);
        Assert.Equal((false, false, true, 1f), (CarMain.missionfailed, CarMain.pause, CarMain.gameover, Time.timeScale));
        Assert.Equal(1, player.ads.requested);
        Assert.Equal(3, PlayerPrefs.GetInt("LastLevel"));
        Assert.Same(player.main.Cars[0].transform, player.main.MainCamera.Target);
        Assert.Same(player.main.Cars[0], (player.main.GetComponent(typeof(CarTelemetry)) as CarTelemetry).Target);
    }

    [Fact]
    public void LevelStart_KeepsHigherLastLevel_StartupCarPastTheEndSelectsTheLast()
    {
        Player player = new Player();
        // This is set after the constructor clears prefs and before Load.
        PlayerPrefs.SetInt("LastLevel", 5);
        player.Load(3);
        Assert.Equal(5, PlayerPrefs.GetInt("LastLevel"));
        // A startupCar past the end of the two cars is expected to select the last one.
        player.main.startupCar = 7;
        player.main.Start();
        Assert.Same(player.main.Cars[1], player.main.getSelectedCar());
    }

    [Fact]
    public void StartHint_HiddenFor2Seconds_ThenStartBeginsTimerDrivingAndClick()
    {
        Player player = new Player();
        player.Load(1);
        // The hint is absent at 1.5 s. The pref line runs one more frame, so the next check
        // happens at 2.6 s.
        Assert.DoesNotContain("missionhint", player.Do("wait 1.5"));
        player.Do("pref music 1");
        Assert.Contains("missionhint, Park the car in the marked bay, startbtn", player.Do("wait 1"));
        player.Do("tap 530 480");
        Assert.Equal((false, true), (CarMain.gameover, CarMain.startTimer));
        // Exactly one clip is expected after the start tap.
        Assert.Single(player.main.audio.played);
    }

    [Fact]
    public void TouchPedals_StationaryPresses_BeganPressesNothing_EndedOrCanceledAnywhereReleases()
    {
        Player player = Started();
        // A Began touch is expected to leave the pedal up. Only Stationary presses it.
        player.Do("touch began 950 70");
        Assert.Equal(0, CarMain.forwardValue);
        player.Do("touch stationary 950 70");
        player.Do("touch stationary 50 70");
        Assert.Equal(("btn_accelerator1", "btn_brake1"), (player.main.accelerator.texture.name, player.main.brake.texture.name));
        Assert.Equal((1f, 1f), (CarMain.forwardValue, CarMain.reverseValue));
        player.Do("touch ended 950 70");
        Assert.Equal(("btn_accelerator0", 0f), (player.main.accelerator.texture.name, CarMain.forwardValue));
        player.Do("touch stationary 950 70");
        // The touch moved off the pedal still releases it when it ends.
        player.Do("touch moved 600 300");
        player.Do("touch ended 600 300");
        Assert.Equal(("btn_accelerator0", 0f), (player.main.accelerator.texture.name, CarMain.forwardValue));
        player.Do("touch stationary 50 70");
        player.Do("touch canceled 50 70");
        Assert.Equal(("btn_brake0", 0f), (player.main.brake.texture.name, CarMain.reverseValue));
    }

    [Fact]
    public void DriveInput_TiltSteers_JumpSetsClampedHandbrake_ExternalInputLeavesCarAlone()
    {
        Player player = Started();
        CarControl car = player.main.getSelectedCar();
        player.Do("tilt -0.4");
        // 3 is expected to clamp to a handbrake of 1, and -1 to 0.
        player.Do("jump 3");
        Assert.Equal((-0.4f, 1f), (car.steerInput, car.handbrakeInput));
        player.Do("jump -1");
        Assert.Equal(0, car.handbrakeInput);
        (car.GetComponent(typeof(CarSettings)) as CarSettings).externalInput = true;
        player.Do("tilt 0.7");
        // With externalInput set, the tilt of 0.7 leaves the steering at -0.4.
        Assert.Equal(-0.4f, car.steerInput);
    }

    [Fact]
    public void Hud_ShowsKmhMph_AndCarSoundsGear_ElseTheCarsGear()
    {
        Player player = Started();
        player.Do("touch began 50 70");
        player.Do("touch stationary 50 70");
        // 10 m/s is 36 km/h and 22 mph (22.37 truncated). R shows the reverse gear taken while the
        // brake was held at a standstill.
        Assert.Contains("| 36, 22 mph, box, R,", player.Do("velocity 0 0 -10"));
        Object.Destroy(player.main.getSelectedCar().GetComponent(typeof(CarSound)));
        player.Do("touch ended 50 70");
        Assert.Contains("| 0, 0 mph, box, N,", player.Do("velocity 0 0 0"));
    }

    [Fact]
    public void Pause_ShowsInterstitialFreezesTimeOpensMenu_ResumeGoesOn()
    {
        Player player = Started();
        // (934, 150) is expected to hit the pause button, and (500, 260) resume.
        Assert.Contains("pausedtext, resumebtn, restartbtn, homebtn", player.Do("tap 934 150"));
        Assert.Equal((0f, true), (Time.timeScale, CarMain.gameover));
        Assert.True(player.ads.shown > 0);
        player.Do("tap 500 260");
        Assert.Equal((1f, false, false), (Time.timeScale, CarMain.pause, CarMain.gameover));
    }

    [Fact]
    public void MissionSuccess_ShowsTimeSinceStartAndStars_NextWrapsLevel12ToLevel1()
    {
        Player player = Started(12);
        player.Do("wait 40");
        Assert.Contains("completedtext, twoStarGUI, nextbtn, restartbtn, homebtn", player.Do("success"));
        // The start tap came at about 2.6 s and success about 40.1 s later.
        Assert.InRange(player.main.elapsedtime, 40, 40.2f);
        Assert.Contains("loaded Level1", player.Do("tap 500 340"));
    }

    [Theory]
    [InlineData(29.9f, "threeStarGUI")]
    [InlineData(30f, "twoStarGUI")]
    [InlineData(60f, "oneStarGUI")]
    public void MissionSuccess_StarsByThreeAndTwoStarTimes(float elapsed, string stars)
    {
        Player player = Started();
        // The elapsed time is set directly so each case lands on the 30 s and 60 s edges that Load
        // gives.
        player.main.timestauts = false;
        player.main.elapsedtime = elapsed;
        Assert.Contains("completedtext, " + stars, player.Do("success"));
    }

    [Fact]
    public void MissionFailed_ShowsFailedScreen_FreezesTime()
    {
        Player player = Started();
        Assert.Contains("failedtext, restartbtn, homebtn", player.Do("fail"));
        Assert.Equal((0f, true), (Time.timeScale, CarMain.gameover));
    }

    [Theory]
    [InlineData("tap 934 150", "tap 500 380", "Level3")]
    [InlineData("tap 934 150", "tap 500 490", "Menu")]
    [InlineData("success", "tap 500 340", "Level4")]
    [InlineData("success", "tap 500 430", "Level3")]
    [InlineData("success", "tap 500 510", "Menu")]
    [InlineData("fail", "tap 500 340", "Level3")]
    [InlineData("fail", "tap 500 470", "Menu")]
    public void ScreenButtons_LoadTheirLevel(string screen, string button, string level)
    {
        // From Level3, restart gives Level3, next Level4 and home Menu.
        Player player = Started(3);
        player.Do(screen);
        Assert.EndsWith("loaded " + level, player.Do(button));
    }

    [Fact]
    public void Escape_Quits()
    {
        Assert.EndsWith("quit", Started().Do("key escape"));
    }

    [Fact]
    public void CarSwitch_OldCarBecomesTarget2_NewCarIsDrivenAndShown()
    {
        Player player = Started();
        CarControl first = player.main.Cars[0], second = player.main.Cars[1];
        player.Do("car 1");
        Assert.Same(first.transform, player.main.MainCamera.Target2);
        Assert.Same(second.transform, player.main.MainCamera.Target);
        player.Do("touch stationary 950 70");
        Assert.Equal((0f, 1f), (first.motorInput, second.motorInput));
        second.rigidbody.velocity = new Vector3(0, 0, 10);
        Assert.Contains("| 36, 22 mph", player.Do("wait 0.1"));
    }

    [Fact]
    public void Collisions_EachCounts_LevelLoadResets()
    {
        Player player = Started();
        player.Do("hit");
        // Each hit counts once, and a level load resets the static counter.
        Assert.Contains("collisions 2", player.Do("hit"));
        player.Load(2);
        Assert.Equal(0, Collision_counter.collidecounter);
    }
}
