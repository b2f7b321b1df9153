/*
 * Walks the non-race screens (Splash, Home, Menu, Garage and Load) by commands and direct calls.
 * It checks which scene each button opens and what the screens save to and read from PlayerPrefs.
 * Scene changes are checked after waits that bracket each delay, often through SceneAfter, which
 * reloads a screen, runs a command and reports the scene 0.6 s later.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void FirstStartSeedsThePrefsOnceAndOpensHome()
    {
        Load("Splash");
        // Splash stays for at least 0.45 s and opens Home by 0.55 s.
        Do("wait 0.45");
        Assert.Equal("Splash", Scene);
        Do("wait 0.1");
        Assert.Equal("Home", Scene);
        // A first start seeds car 1, level 1, 1000 coins and quality 3. KEY_CAR1 and KEY_CAR9 get
        // speeds 87 and 106.
        Assert.Equal((1, 1, 1000, 3), (Pref(Global.KEY_CAR), Pref(Global.KEY_LEVEL), Pref(Global.KEY_COINS), Pref(Global.KEY_QUALITY)));
        Assert.Equal((87, 106), (Pref("KEY_CAR1"), Pref("KEY_CAR9")));

        PlayerPrefs.SetInt(Global.KEY_COINS, 5);
        PlayerPrefs.SetInt(Global.KEY_LEVEL, 4);
        PlayerPrefs.SetInt("KEY_CAR1", 120);
        // A second first start does not overwrite these saved values.
        FirstStart();
        Assert.Equal((4, 5, 120), (Pref(Global.KEY_LEVEL), Pref(Global.KEY_COINS), Pref("KEY_CAR1")));
    }

    [Fact]
    public void HomeQualityStepsSavesAndWrapsAtTheMemoryCap()
    {
        FirstStart();
        Assert.Equal("QUALITY\nHIGH", Text("txtQuality"));
        Do("call Home clickOption 3");
        // Each step saves the level and applies it: 3 → 4, shown as VERY HIGH.
        Assert.Equal(("QUALITY\nVERY HIGH", 4, 4), (Text("txtQuality"), Pref(Global.KEY_QUALITY), QualitySettings.GetQualityLevel()));
        // Two more steps go to 5 and then wrap to 0, shown as VERY LOW.
        Do("call Home clickOption 3", "call Home clickOption 3");
        Assert.Equal(("QUALITY\nVERY LOW", 0), (Text("txtQuality"), Pref(Global.KEY_QUALITY)));
    }

    [Fact]
    public void HomeOpensGarageMenuStoreAndQuits()
    {
        FirstStart();
        PlayerPrefs.SetInt(Global.KEY_LEVEL, 3);
        // Garage opens on the map equal to KEY_LEVEL, after 0.45 to 0.55 s.
        Do("call Home clickOption 0", "wait 0.45");
        Assert.Equal("Home", Scene);
        Do("wait 0.1");
        Assert.Equal(("Garage", 3), (Scene, Global.sMap));
        // Options 2, 5 and 6 open Menu, Garage and Store.
        foreach (var (option, scene) in new[] { (2, "Menu"), (5, "Garage"), (6, "Store") })
            Assert.Equal(scene, SceneAfter("Home", "call Home clickOption " + option));
        Load("Home");
        Do("key Escape");
        Assert.True(Host.quit);
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        FirstStart();
        Do("call Home clickOption 1");
        // Rate opens the market link built from the package name.
        Assert.Contains("open: market://details?id=" + Global.PACKAGE_NAME, Printed);
    }

    [Fact]
    public void LeaderboardGetsTheStarTotalOfMaps1To99()
    {
        FirstStart();
        PlayerPrefs.SetInt(Global.KEY_STAR + 1, 3);
        PlayerPrefs.SetInt(Global.KEY_STAR + 99, 2);
        // Map 100 lies outside 1 to 99, so the total is 3 + 2 = 5.
        PlayerPrefs.SetInt(Global.KEY_STAR + 100, 5);
        Do("call Home clickOption 4");
        // The button makes Play Games the active social platform before posting the score.
        Assert.IsType<PlayGamesPlatform>(Social.Active);
        Assert.Matches(@"leaderboard \S+: 5\n", Printed);
    }

    [Fact]
    public void MenuListsLocksAndStarsTheMaps()
    {
        FirstStart();
        PlayerPrefs.SetInt(Global.KEY_LEVEL, 3);
        PlayerPrefs.SetInt(Global.KEY_STAR + 1, 3);
        PlayerPrefs.SetInt(Global.KEY_STAR + 2, 5);
        Load("Menu");
        var maps = Find("Content").transform;
        // Map m is child m − 1. In each row, child 0 is the name, 1 the mode, 2 shows only on
        // locked maps, and 3 to 7 are the stars.
        Transform Part(int map, int child) => maps.GetChild(map - 1).GetChild(child);
        Assert.Equal(99, maps.childCount);
        Assert.Equal(("MAP 1", "CLASSIC"), (Part(1, 0).GetComponent<Text>().text, Part(1, 1).GetComponent<Text>().text));
        Assert.Equal(("ELIMINATION", Color.red), (Part(5, 1).GetComponent<Text>().text, Part(5, 1).GetComponent<Text>().color));
        // Map 1's three stars are white and the other two grey.
        Assert.Equal(new[] { Color.white, Color.white, Color.white, Color.grey, Color.grey }, Enumerable.Range(3, 5).Select(i => Part(1, i).GetComponent<Image>().color));
        // Locked map 4 hides all five star images.
        Assert.All(Enumerable.Range(3, 5), i => Assert.False(Part(4, i).gameObject.activeSelf));
        Assert.Equal((false, true), (Part(3, 2).gameObject.activeSelf, Part(4, 2).gameObject.activeSelf));
        // 3 + 5 = 8 stars out of 99 × 5 = 495.
        Assert.Equal("8/495", Text("txtStar"));

        // The click targets are zero-based: 3 is map 4, which is locked above KEY_LEVEL 3 and does
        // nothing, while 1 opens map 2 in Garage.
        Do("click 3", "wait 0.6");
        Assert.Equal("Menu", Scene);
        Do("click 1", "wait 0.6");
        Assert.Equal(("Garage", 2), (Scene, Global.sMap));
        // Escape and Back return to Home, and Coins opens Store.
        foreach (var (command, scene) in new[] { ("key Escape", "Home"), ("call Menu clickBack", "Home"), ("call Menu clickCoins", "Store") })
            Assert.Equal(scene, SceneAfter("Menu", command));
    }

    [Fact]
    public void GarageShowsTheMapsCarAndUpgradesIt()
    {
        FirstStart();
        Global.sMap = 1;
        Load("Garage");
        // Map 1 uses car 1 at its seeded 87 km/h.
        Assert.Equal(("1000", "87 km/h", "43 km/h"), (Text("txtCoins"), Text("txtSpeed"), Text("txtPower")));
        Assert.Equal(-142 + 142 / 1.5f, Find<RectTransform>("SpeedFill").offsetMax.x, 3);
        // Map 1 has no Left button, unlike map 20 below.
        Assert.Null(Find("Left"));
        var preview = Find("Main Camera").transform.GetChild(0);
        // The preview car carries no CarSprite and turns past 40° within half a second.
        Assert.Null(preview.GetComponent<CarSprite>());
        Do("wait 0.5");
        Assert.True(preview.eulerAngles.y > 40);

        Do("call Garage clickOption 1");
        // An upgrade costs 500 coins and adds 6 km/h: 87 → 93.
        Assert.Equal(("500", 93, "93 km/h"), (Text("txtCoins"), Pref("KEY_CAR1"), Text("txtSpeed")));
        // Option 3 opens Load, option 0 and Escape open Menu, and option 2 opens Store.
        foreach (var (command, scene) in new[] { ("call Garage clickOption 3", "Load"), ("call Garage clickOption 0", "Menu"), ("key Escape", "Menu"), ("call Garage clickOption 2", "Store") })
            Assert.Equal(scene, SceneAfter("Garage", command));
    }

    [Fact]
    public void GaragePicksTheCarByMapCyclesAndCapsUpgrades()
    {
        FirstStart();
        Global.sMap = 12;
        Load("Garage");
        // Map 12 selects car 7 when the garage opens.
        Assert.Equal(7, Pref(Global.KEY_CAR));

        Global.sMap = 20;
        PlayerPrefs.SetInt(Global.KEY_CAR, 1);
        Load("Garage");
        Assert.NotNull(Find("Left"));
        Do("call Garage clickOption 4", "wait 0.1");
        // Option 4 steps back from car 1 to car 9 at 106 km/h and replaces the preview. Option 5
        // then steps forward from 9 to 1.
        Assert.Equal((9, "106 km/h", 1), (Pref(Global.KEY_CAR), Text("txtSpeed"), Find("Main Camera").transform.childCount));
        Do("call Garage clickOption 5");
        Assert.Equal(1, Pref(Global.KEY_CAR));

        Do("call Garage clickOption 1", "call Garage clickOption 1", "call Garage clickOption 1");
        // 87 → 93 → 99 uses all 1000 coins, and the third click at 0 coins changes nothing.
        Assert.Equal((99, 0), (Pref("KEY_CAR1"), Pref(Global.KEY_COINS)));
        PlayerPrefs.SetInt("KEY_CAR1", 128);
        PlayerPrefs.SetInt(Global.KEY_COINS, 2000);
        Do("call Garage clickOption 1", "call Garage clickOption 1");
        // From 128, one upgrade stops at the 130 cap for 500 coins, and the next click at the cap
        // spends nothing.
        Assert.Equal((130, 1500), (Pref("KEY_CAR1"), Pref(Global.KEY_COINS)));
    }

    [Fact]
    public void LoadingOpensTheMapsRaceScene()
    {
        FirstStart();
        Global.sMap = 9;
        Load("Load");
        // Load waits 1.4 to 1.6 s and opens Main ((map − 1) % 9): map 9 opens Main 8 and map 10
        // opens Main 0.
        Do("wait 1.4");
        Assert.Equal("Load", Scene);
        Do("wait 0.2");
        Assert.Equal("Main 8", Scene);
        Global.sMap = 10;
        Load("Load");
        Do("wait 1.6");
        Assert.Equal("Main 0", Scene);
    }
}
