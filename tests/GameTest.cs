using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts clean: no scene, empty PlayerPrefs, the game's statics as at launch. Output is
/// captured so that tests can read what the game printed; a script error fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    static GameTest() => Scenes.Register();
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Global.sMap = 0;
        Global.bannerView = null;
        Global.interstitial = null;
        Global.isFullLoaded = false;
        Global.stateBannerAds = 0;
        Ad.noFill = false;
        Social.Active = null;
        Console.SetOut(output);
    }

    public void Dispose() => Assert.DoesNotContain("error", Printed);

    /// <summary>What the game has printed so far.</summary>
    protected string Printed => output.ToString();

    protected static void Do(params string[] commands) => commands.ToList().ForEach(Program.Do);

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.EndFrame();
    }

    /// <summary>A first start: Splash seeds the prefs and opens Home.</summary>
    protected static void FirstStart()
    {
        Load("Splash");
        Do("wait 0.6");
    }

    /// <summary>A race on this map, started from a first start's prefs, run until GO.</summary>
    protected static void Race(int map)
    {
        FirstStart();
        Global.sMap = map;
        Load("Main " + (map - 1) % 9);
        Do("wait 3.1");
    }

    /// <summary>The scene open 0.6 s after these commands, run in a fresh load of the given scene.</summary>
    protected static string SceneAfter(string scene, params string[] commands)
    {
        Load(scene);
        Do(commands);
        Do("wait 0.6");
        return Scene;
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static string Text(string name) => Find<UnityEngine.UI.Text>(name).text;
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
}
