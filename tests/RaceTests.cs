/*
 * Plays race scenes through commands and direct calls, checking setup, countdown, driving input,
 * boost, pickups, lap and finish rules, pause, results and elimination. Most tests start from
 * Race, which seeds prefs with a first start and waits past the countdown. The Script object
 * carries the canvas, car, position and init components that the assertions read. Laps are
 * simulated by entering waypoints WP0 to WP11 in chosen orders.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
    /// <summary>
    /// Both are looked up on each access, so they follow the Script object of the current scene
    /// load.
    /// </summary>
    static CanvasController Canvas => Find<CanvasController>("Script");
    static CarController Car => Find<CarController>("Script");

    /// <summary>
    /// Each index becomes an enter Player WPn command, and the commands run in the given order.
    /// </summary>
    static void Enter(params int[] waypoints) => Do(waypoints.Select(i => "enter Player WP" + i).ToArray());

    /// <summary>A race on map 1 that ends with the player in this place: ahead of the rivals left at the start.</summary>
    static void FinishIn(int place)
    {
        Race(1);
        Enter(1);
        // Only rivals with a txtPos label are moved, and only the first place − 1 of them. They
        // are triggered onto WP2 so they lead the player at WP1; for example, place 2 moves one
        // rival.
        foreach (var rival in Find<CarPosController>("Script").fCars.Where(c => c.txtPos != null).Take(place - 1))
            Host.Trigger(rival.gameObject, Find("WP2"));
        // The race is ended by calling finish directly rather than completing the lap.
        Do("wait 0.5", "call Script finish");
    }

    [Fact]
    public void RaceSetsUpTheMapCarsAndWaypoints()
    {
        FirstStart();
        Global.sMap = 1;
        Load("Main 0");
        Do("wait 0.02");
        // Map 1 is a one-lap race that pays 100.
        Assert.Equal((1, 100), (Global.sLapTotal, Global.sReward));
        Assert.Contains(RenderSettings.skybox, Find<Init>("Script").mSkyBox);
        Assert.Equal(5, Find("Map(Clone)").transform.childCount);
        Assert.NotNull(Find("Road 1(Clone)"));
        var player = Find("Player");
        Assert.Contains(player.transform.position, Find("Poses").transform.Cast<Transform>().Select(t => t.position));
        // 87 is the KEY_CAR1 speed that a first start seeds, with KEY_CAR set to 1.
        Assert.Equal(87, player.GetComponent<RCC_CarControllerV3>().maxspeed);
        var rivals = Host.Objects().Where(g => g.name == "AIPlayer").ToList();
        // Seven rivals plus the player make the eight places shown as n/8 POS.
        Assert.Equal(7, rivals.Count);
        Assert.All(rivals, r => Assert.InRange(r.GetComponent<SAICSmartAICar>().maximumSpeed, 63, 77));
        var waypoints = Find("Waypoints Container").transform.Cast<Transform>().ToList();
        // Each waypoint's pos equals its index, 0 to 11, in the container.
        Assert.Equal(Enumerable.Range(0, 12), waypoints.Select(w => w.GetComponent<WaypointSprite>().pos));
        Assert.Equal(waypoints[0].position.y + 7, Find("txtAlert").transform.position.y);

        Global.sMap = 5;
        Load("Main 4");
        // Map 5 runs in Main 4, since (5 − 1) % 9 = 4, and places no AI rivals.
        Assert.Null(Find("AIPlayer"));
    }

    [Fact]
    public void CountdownBeepsAndReleasesTheCarsAtGo()
    {
        FirstStart();
        Global.sMap = 1;
        Load("Main 0");
        var player = Find<RCC_CarControllerV3>("Player");
        var rival = Find<SAICSmartAICar>("AIPlayer");
        string Alert() => Find<TextMesh>("txtAlert").text;
        Do("wait 0.1");
        // Each digit holds for about a second: 3 at 0.1 s, 2 at 1.1 s, still 1 at 2.95 s and GO by
        // 3.05 s. Both cars stay disabled until GO.
        Assert.Equal("3", Alert());
        Do("wait 1");
        Assert.Equal("2", Alert());
        Do("wait 1.85");
        Assert.Equal(("1", false, false), (Alert(), player.enabled, rival.enabled));
        Do("wait 0.1");
        Assert.Equal(("GO", true, true), (Alert(), player.enabled, rival.enabled));
        // One boost sound plays for each of 3, 2, 1 and GO.
        Assert.Equal(4, Regex.Matches(Printed, "sound: boost").Count);
    }

    [Fact]
    public void DrivingBrakesSteersBoostsAndGoesBack()
    {
        Race(1);
        var brake = Find<RCC_UIController>("Brake");
        var gas = Find<RCC_UIController>("Gas");
        // Gas is held by default after GO.
        Assert.True(gas.pressing);
        Do("key S 0.1");
        // Holding S presses brake and releases gas. After S is released and A is pressed, gas
        // returns and Left is pressed.
        Assert.Equal((true, false), (brake.pressing, gas.pressing));
        Do("wait 0.05", "key A");
        Assert.Equal((false, true, true), (brake.pressing, gas.pressing, Find<RCC_UIController>("Left").pressing));

        var engine = Find<RCC_CarControllerV3>("Player");
        var lights = Find<CarSprite>("Player").l1;
        Do("key W");
        // First boost level: torque doubles from the base 2000 to 4000, maxspeed rises to 87 ×
        // 1.25 = 108.75, and the lights turn on at half intensity.
        Assert.Equal((4000f, 108.75f, true, 0.5f), (engine.engineTorque, engine.maxspeed, lights.enabled, lights.intensity));
        Do("wait 0.02", "touch Nos");
        // Touching Nos moves to the second level: 3 × 2000 = 6000 torque, 87 × 1.5 = 130.5
        // maxspeed, and full light intensity.
        Assert.Equal((6000f, 130.5f, 1f), (engine.engineTorque, engine.maxspeed, lights.intensity));
        Assert.Equal(Find("Nos").transform.position, Find("NosIcon").transform.position);
        var boost = Car.mBoostCount;
        Do("wait 1");
        // An active boost drains about 20 per second; the check allows one decimal place.
        Assert.Equal(boost - 20, Car.mBoostCount, 1);
        Assert.Equal(-Car.mBoostCount, Find("Gauge").transform.eulerAngles.z);

        Do("call Script clickBoost");
        // clickBoost adds 100, so the count is 100 − 20 = 80 above the saved value, and it costs
        // 100 of the seeded 1000 coins.
        Assert.Equal(boost + 80, Car.mBoostCount, 1);
        Assert.Equal(900, Pref(Global.KEY_COINS));
        Do("touch Brake");
        Assert.Equal(Find("Brake").transform.position, Find("BrakeIcon").transform.position);

        Enter(0, 1);
        Find("Player").transform.position = new Vector3(500, 0, 500);
        // After entering WP0 then WP1, clickBackPos puts the car back on the last waypoint
        // entered, however far it has strayed.
        Do("call Script clickBackPos");
        Assert.Equal(Find("WP1").transform.position, Find("Player").transform.position);
    }

    [Fact]
    public void BoostRisesOnceAPressUpToTwoEndsWhenEmptyAndCosts100Coins()
    {
        Race(1);
        var engine = Find<RCC_CarControllerV3>("Player");
        Do("key W 0.5");
        Assert.Equal(4000f, engine.engineTorque);
        // A 0.5 s hold of W gives one level. Releasing it and pressing UpArrow then W steps to the
        // second level.
        Do("wait 0.02", "key UpArrow", "wait 0.02", "key W");
        Assert.Equal(6000f, engine.engineTorque);
        Car.updateBoost(-1000);
        // Emptying the boost ends it: the count clamps at 0, torque returns to the base 2000,
        // maxspeed to 87, and the lights go off.
        Assert.Equal((0f, 2000f, 87f, false), (Car.mBoostCount, engine.engineTorque, engine.maxspeed, Find<CarSprite>("Player").l1.enabled));

        // With the skidmark flag set, one second refills 20 boost.
        Find<RCC_Skidmarks>("Skidmarks").updated = true;
        Do("wait 1");
        Assert.Equal(20, Car.mBoostCount, 1);
        PlayerPrefs.SetInt(Global.KEY_COINS, 99);
        Do("call Script clickBoost");
        // 99 coins are one short of the 100 price, so nothing is spent and no boost is added.
        Assert.Equal((99, 20), (Pref(Global.KEY_COINS), (int)System.Math.Round(Car.mBoostCount)));
    }

    [Fact]
    public void OilGivesBoostSparklesAndComesBack()
    {
        Race(1);
        var oil = Find("Oil");
        var boost = Car.mBoostCount;
        Do("enter Player Oil");
        // Driving over oil adds 50 boost and hides the pickup.
        Assert.Equal((boost + 50, false), (Car.mBoostCount, oil.activeSelf));
        // Sparkles spawn 2 units above the oil and are gone within 1.1 s. The oil returns between
        // 1.1 s and 5.1 s after pickup.
        Assert.Equal(oil.transform.position.y + 2, Find("OilSparkles(Clone)").transform.position.y);
        Do("wait 1.1");
        Assert.Null(Find("OilSparkles(Clone)"));
        Assert.False(oil.activeSelf);
        Do("wait 4");
        Assert.True(oil.activeSelf);
    }

    [Fact]
    public void ProgressShowsPlaceLapFinishAlertWrongWayAndBoostsRivals()
    {
        Race(1);
        Assert.Matches(@"^\d/8 POS\.$", Text("txtPlayerPos"));
        Assert.Equal("0/1 LAP", Text("txtLap"));
        Enter(0);
        // The first crossing of WP0 counts as lap 1 of 1.
        Assert.Equal("1/1 LAP", Text("txtLap"));
        Enter(1, 2, 3, 4, 5);
        Assert.Equal("", Find<TextMesh>("txtAlert").text);
        Enter(6);
        Do("wait 0.05");
        // WP6 of 12 takes the player past half the lap, so the alert reads FINISH. The player is
        // 1/8 because no rival has passed.
        Assert.Equal(("FINISH", "1/8 POS."), (Find<TextMesh>("txtAlert").text, Text("txtPlayerPos")));

        // Entering an earlier waypoint flags the wrong way. The sign blinks in 0.25 s steps and is
        // gone after about 3.5 s.
        Enter(3);
        Assert.NotNull(Find("WrongWay"));
        Do("wait 0.25");
        Assert.Null(Find("WrongWay"));
        Do("wait 0.25");
        Assert.NotNull(Find("WrongWay"));
        Do("wait 3");
        Assert.Null(Find("WrongWay"));

        Do("wait 4.5");
        // After a further 4.5 s, every rival's engineSpeed is 1.25 × its maximumSpeed.
        Assert.All(Host.Objects().Select(g => g.GetComponent<SAICSmartAICar>()).Where(c => c != null),
            rival => Assert.Equal(rival.maximumSpeed * 1.25f, rival.engineSpeed));
    }

    [Fact]
    public void LapCountsTheFirstCrossingAndFinishesPastHalfTheWaypoints()
    {
        Race(1);
        // WP0 to WP5 covers only half of the 12 waypoints, so returning to WP0 counts the lap but
        // does not finish.
        Enter(0, 1, 2, 3, 4, 5, 0);
        Assert.Equal(("1/1 LAP", false), (Text("txtLap"), Global.sIsFinish));
        // Reaching WP6 passes half, after which WP0 finishes the race.
        Enter(6, 0);
        Assert.True(Global.sIsFinish);
    }

    [Fact]
    public void PauseSlowsTheGameAndSetsMusicSoundAndQuality()
    {
        Race(1);
        Do("call Script clickPause");
        // Pause slows time to 0.05 rather than stopping it, shows the pause panel, hides the
        // bottom bar, and the banner is shown.
        Assert.Equal((0.05f, true, false), (Time.timeScale, Canvas.pnPause.activeSelf, Canvas.pnBottom.activeSelf));
        Assert.EndsWith("shown\n", Printed);
        var time = Canvas.mTime;
        Do("wait 1");
        // One second of waiting moves the race timer by only 0.05 s.
        Assert.Equal(0.05f, Canvas.mTime - time, 3);
        Do("call Script clickPauseOption 0");
        Assert.Equal((1f, false), (Time.timeScale, Canvas.pnPause.activeSelf));
        // Escape pauses again after option 0 has resumed.
        Do("key Escape");
        Assert.Equal(0.05f, Time.timeScale);

        Do("call Script clickPauseOption 2");
        // MusicMusic 1 means music off, and the background sound stops.
        Assert.Equal((1, "MUSIC: OFF"), (Pref("MusicMusic"), Canvas.txtMusic.text));
        Assert.Contains("sound stopped: bg", Printed);
        Do("call Script clickPauseOption 3");
        // MusicSound 1 turns sound off and disables the listener. Pressing both options again
        // restores music, sound and the listener.
        Assert.Equal((1, "SOUND: OFF", false), (Pref("MusicSound"), Canvas.txtSound.text, Find<AudioListener>("Listener").enabled));
        Do("call Script clickPauseOption 3", "call Script clickPauseOption 2");
        Assert.Equal(("MUSIC: ON", "SOUND: ON", true), (Canvas.txtMusic.text, Canvas.txtSound.text, Find<AudioListener>("Listener").enabled));

        // Option 1 opens Garage and option 5 opens Menu, and each resets timeScale to 1 from the
        // paused 0.05.
        foreach (var (option, scene) in new[] { (1, "Garage"), (5, "Menu") })
            Assert.Equal((scene, 1f), (SceneAfter("Main 0", "call Script clickPause", "call Script clickPauseOption " + option), Time.timeScale));
    }

    [Fact]
    public void PauseQualityDrawsTreesOnlyAtLevels4And5()
    {
        Race(1);
        var terrain = Find<Terrain>("Terrain");
        // A first start seeds quality 3, which draws no trees.
        Assert.False(terrain.drawTreesAndFoliage);
        Do("call Script clickPauseOption 4");
        // Each step goes 3 → 4 → 5 → 0, and trees draw only at 4 and 5.
        Assert.Equal(("QUALITY\nVERY HIGH", 4, true), (Canvas.txtQuality.text, Pref(Global.KEY_QUALITY), terrain.drawTreesAndFoliage));
        Do("call Script clickPauseOption 4");
        Assert.True(terrain.drawTreesAndFoliage);
        Do("call Script clickPauseOption 4");
        Assert.Equal(("QUALITY\nVERY LOW", false), (Canvas.txtQuality.text, terrain.drawTreesAndFoliage));
    }

    [Fact]
    public void FinishShowsTheResultPaysAndUnlocksTheNextMap()
    {
        Race(1);
        // Entering all 12 waypoints then WP0 again finishes in first place: reward 100, total 1000
        // + 100 = 1100.
        Enter(0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11);
        Do("wait 0.05");
        Enter(0);
        Assert.True(Global.sIsFinish);
        Assert.Equal(("1", "YOU", "100", "1100"), (Text("txtPlace"), Text("Name1"), Text("txtReward"), Text("txtTotal")));
        Assert.Contains(Text("Name2"), Global.PlayerNames);
        Assert.Equal(ValriroUtil.secondToText(Canvas.mTime), Text("Time1"));
        // First place gives map 1 five stars, unlocks level 2 and saves the race time as the best
        // time.
        Assert.Equal((5, 2, 1100), (Pref(Global.KEY_STAR + 1), Pref(Global.KEY_LEVEL), Pref(Global.KEY_COINS)));
        Assert.Equal(Canvas.mTime, PlayerPrefs.GetFloat(Global.KEY_BEST_TIME + 1));
        Assert.All(Enumerable.Range(1, 5), i => Assert.Equal(Color.white, Find<UnityEngine.UI.Image>("Star" + i).color));

        // Option 2 opens Garage on the next map, option 0 opens Garage on map 1 again, and option
        // 1 opens Menu. sMap is reset and Main 0 is reloaded for each row.
        foreach (var (option, scene, map) in new[] { (2, "Garage", 2), (0, "Garage", 1), (1, "Menu", 1) })
        {
            Global.sMap = 1;
            Do("call Script clicResult " + option, "wait 0.6");
            Assert.Equal((scene, map), (Scene, Global.sMap));
            Load("Main 0");
        }
    }

    [Fact]
    public void ResultStarsRewardTimesRecordAndUnlockFollowThePlace()
    {
        // Counts Place's children whose image is grey, one for each star not earned.
        int Grey() => Find("Place").transform.Cast<Transform>().Count(t => t.GetComponent<UnityEngine.UI.Image>()?.color.Equals(Color.grey) == true);
        FinishIn(2);
        // Second place shows one grey star, pays 80, saves four stars and unlocks level 2.
        Assert.Equal(("2", 1, "80", 4, 2), (Text("txtPlace"), Grey(), Text("txtReward"), Pref(Global.KEY_STAR + 1), Pref(Global.KEY_LEVEL)));
        Assert.Equal(("0:00:01:990", "0:00:03:980"), (Text("Time2"), Text("Time3")));
        // 1000 + 80 = 1080.
        Assert.Equal(1080, Pref(Global.KEY_COINS));

        PlayerPrefs.SetFloat(Global.KEY_BEST_TIME + 1, 0.1f);
        // Fifth place pays 20 and shows four grey stars, yet the saved stars stay 4. The stored
        // best time of 0.1 s beats this race, so it is kept and the record label appears.
        FinishIn(5);
        Assert.Equal(("5", 4, "20", 4, 2), (Text("txtPlace"), Grey(), Text("txtReward"), Pref(Global.KEY_STAR + 1), Pref(Global.KEY_LEVEL)));
        Assert.Equal((0.1f, "YOUR RECORD"), (PlayerPrefs.GetFloat(Global.KEY_BEST_TIME + 1), Text("txtRecord")));

        PlayerPrefs.SetFloat(Global.KEY_BEST_TIME + 1, 100f);
        FinishIn(6);
        // Sixth place greys all five stars and pays 5. Prefs persist across first starts, so the
        // coins are 1080 + 20 + 5 = 1105. A slower stored best of 100 s is replaced by this race's
        // time.
        Assert.Equal(("6", 5, "5", 1105), (Text("txtPlace"), Grey(), Text("txtReward"), Pref(Global.KEY_COINS)));
        Assert.Equal(Canvas.mTime, PlayerPrefs.GetFloat(Global.KEY_BEST_TIME + 1));
    }

    [Fact]
    public void EliminationEndsAtTheTimeLimitWithNoReward()
    {
        Race(5);
        // Map 5 is an elimination race with a 3:30 (210 s) limit.
        Assert.Equal("0:03:30:000", Text("txtElu"));
        // The limit falls between 209.8 s and 210.1 s of waiting after GO.
        Do("wait 209.8");
        Assert.False(Global.sIsFinish);
        Do("wait 0.3");
        Assert.True(Global.sIsFinish);
        // Elimination pays nothing, leaves coins at 1000 and map 5 at 0 stars, unlocks no level,
        // and removes the coin display.
        Assert.Equal(("ELUMINATION", Color.red, 0, 1000, 1), (Text("txtRecord"), Find<UnityEngine.UI.Text>("txtRecord").color, Pref(Global.KEY_STAR + 5), Pref(Global.KEY_COINS), Pref(Global.KEY_LEVEL)));
        Assert.Null(Find("Coins"));
    }

    [Fact]
    public void ReleasingRReloadsTheScene()
    {
        Race(1);
        var script = Find("Script");
        Do("key R");
        // Releasing R reloads the scene on the next frame, not at once.
        Assert.Same(script, Find("Script"));
        Do("wait 0.02");
        Assert.NotSame(script, Find("Script"));
        Assert.Equal("Main 0", Scene);
    }

    [Fact]
    public void BrakeZonesDrawTranslucentRedCubes()
    {
        Race(1);
        Host.DrawGizmos();
        // The one brake zone draws one cube at its position, with its collider size, in red at
        // 0.25 alpha.
        var cube = Assert.Single(Gizmos.cubes);
        var zone = Find("Brake Zone");
        Assert.Equal((zone.transform.position, zone.GetComponent<BoxCollider>().size, new Color(1, 0, 0, 0.25f)), (cube.matrix.position, cube.size, cube.color));
    }

    [Fact]
    public void RocksGetARandomSizeAndTurnAndAreRaised()
    {
        Race(1);
        var rocks = Find("Map(Clone)").transform.Cast<Transform>().Where(t => t.name == "Rock").ToList();
        // Each of the three rocks sits at y = 1, has a uniform scale between 1.5 and 3, and has
        // its own rotation.
        Assert.Equal(3, rocks.Count);
        Assert.All(rocks, r => Assert.Equal((1f, r.localScale.x, r.localScale.x), (r.position.y, r.localScale.y, r.localScale.z)));
        Assert.All(rocks, r => Assert.InRange(r.localScale.x, 1.5f, 3f));
        Assert.Equal(3, rocks.Select(r => r.eulerAngles).Distinct().Count());
    }
}
