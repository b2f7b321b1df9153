// Stand-in for the game's scene and prefab files, which are not part of the project: each scene and
// template is the smallest object tree that the scripts look up by name, by child index and through
// their public fields. Art (sprites, materials, sounds, the road) is a blank placeholder.
using System.Collections.Generic;
using System.Linq;
using Game.Screen;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    static bool registered;

    /// <summary>Registers the scenes in build order and the templates for Resources.Load.</summary>
    public static void Register()
    {
        if (registered) return;
        registered = true;
        Host.AddScene("Splash", () => { Common(); Add<SplashManager>("Splash"); });
        Host.AddScene("Home", () => { Common(); Add<Home>("Home").txtQuality = Add<Text>("txtQuality"); });
        Host.AddScene("Menu", Menu);
        Host.AddScene("Garage", Garage);
        Host.AddScene("Load", () => { Common(); Add<Loading>("Loading"); });
        Host.AddScene("Store", Common);
        for (int i = 0; i <= 8; i++) Host.AddScene("Main " + i, Race);
        Prefabs();
    }

    static GameObject Obj(string name, Transform parent = null, bool ui = false, bool active = true)
    {
        var g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static List<T> Blank<T>(int count) where T : new() => Enumerable.Range(0, count).Select(_ => new T()).ToList();

    static void Common()
    {
        Add<Ads>("Ads");
        Add<Button>("AdsOff");
        foreach (var sound in new[] { "click", "bg", "win", "boost", "colect_power" }) Add<AudioSource>(sound);
    }

    static void Menu()
    {
        Common();
        var menu = Add<Menu>("Menu");
        var panel = Obj("Map", null, true);
        panel.AddComponent<Image>();
        panel.AddComponent<Button>();
        Add<Text>("txtMap", panel.transform);
        Add<Text>("txtState", panel.transform);
        Obj("Lock", panel.transform);
        for (int i = 1; i <= 5; i++) Add<Image>("Star" + i, panel.transform);
        menu.mPre = panel;
        menu.mContent = Obj("Content", null, true);
        menu.mMaps = Blank<Sprite>(9);
        menu.txtStar = Add<Text>("txtStar");
    }

    static void Garage()
    {
        Common();
        var garage = Add<GarageScreen>("Garage");
        garage.pnMain = Obj("pnMain", null, true).transform;
        Obj("Left", garage.pnMain);
        Obj("Right", garage.pnMain);
        foreach (var row in new[] { "Speed", "Power" })
        {
            var t = Obj(row, garage.pnMain).transform;
            Obj("Icon", t);
            Add<Text>("txt" + row, t);
            Obj(row + "Fill", Obj(row + "Bar", t, true).transform, true);
        }
        garage.txtMap = Add<Text>("txtCoins");
        Obj("Main Camera");
    }

    static void Race()
    {
        Common();
        var script = Obj("Script");
        var init = script.AddComponent<Init>();
        script.AddComponent<InitScreen>();
        script.AddComponent<CarInit>().rangeCarSpeed = 0.1f;
        script.AddComponent<CarPosController>();
        var car = script.AddComponent<CarController>();
        var canvas = script.AddComponent<CanvasController>();
        init.txtNote = Add<Text>("txtNote");
        init.mSkyBox = Blank<Material>(4);

        car.txtAlert = Add<TextMesh>("txtAlert");
        car.mBoostUI = Obj("Gauge");
        car.nos = canvas.nos = Add<RCC_UIController>("Nos");
        car.brakeButton = canvas.brake = Add<RCC_UIController>("Brake");
        car.LeftButton = Add<RCC_UIController>("Left");
        car.RightButton = Add<RCC_UIController>("Right");
        car.gasButton = Add<RCC_UIController>("Gas");
        car.skidmarks = Add<RCC_Skidmarks>("Skidmarks");
        car.nos.transform.position = new Vector3(1700, 200, 0);
        car.brakeButton.transform.position = new Vector3(1400, 200, 0);

        canvas.nosIcon = Obj("NosIcon", null, false, false);
        canvas.brakeIcon = Obj("BrakeIcon", null, false, false);
        canvas.imgWrongWay = Obj("WrongWay", null, false, false);
        canvas.txtPos = Add<Text>("txtPos");
        canvas.txtTime = Add<Text>("txtTime");
        canvas.txtLap = Add<Text>("txtLap");
        canvas.txtCoins = Add<Text>("txtCoins");
        canvas.txtElu = Add<Text>("txtElu");
        canvas.txtElu.gameObject.SetActive(false);
        canvas.pnBottom = Obj("pnBottom");
        canvas.pnPause = Obj("pnPause", null, false, false);
        canvas.txtMusic = Add<Text>("txtMusic", canvas.pnPause.transform);
        canvas.txtSound = Add<Text>("txtSound", canvas.pnPause.transform);
        canvas.txtQuality = Add<Text>("txtQuality", canvas.pnPause.transform);
        canvas.mFlags = Blank<Sprite>(8);
        canvas.pnResult = Obj("pnResult", null, false, false);
        var you = Obj("Summary", canvas.pnResult.transform).transform;
        var place = Obj("Place", you).transform;
        Add<Text>("txtPlace", place);
        for (int i = 1; i <= 5; i++) Add<Image>("Star" + i, place);
        var record = Obj("Record", you).transform;
        Add<Text>("txtRecord", record);
        Add<Text>("txtBest", record);
        Obj("Line", record);
        Add<Text>("txtNew", record);
        var coins = Obj("Coins", you).transform;
        foreach (var name in new[] { "Icon", "Label", "txtTotal", "Icon2", "Label2", "txtReward" })
            if (name.StartsWith("txt")) Add<Text>(name, coins); else Obj(name, coins);
        var rank = Obj("Ranking", canvas.pnResult.transform).transform;
        Obj("Header", rank);
        for (int i = 1; i <= 8; i++)
        {
            var row = Obj("Row" + i, rank).transform;
            Add<Text>("Place" + i, row).text = i + "";
            Add<Image>("Flag" + i, row);
            Add<Text>("Name" + i, row);
            Add<Text>("Time" + i, row);
        }

        Add<Terrain>("Terrain");
        Add<AudioListener>("Listener", Obj("Pivot", Obj("RCCMainCamera").transform).transform);
        var poses = Obj("Poses").transform;
        for (int i = 0; i < 8; i++) Obj("Pos" + i, poses).transform.position = new Vector3(i % 2 * 6 - 3, 0, -8 - i * 6);
        var waypoints = Add<WaypointsController>("Waypoints Container").transform;
        for (int i = 0; i < 12; i++)
        {
            var point = Obj("WP" + i, waypoints);
            point.tag = "Waypoint";
            point.AddComponent<BoxCollider>().size = new Vector3(20, 5, 2);
            point.AddComponent<WaypointSprite>();
            double a = i * System.Math.PI / 6;
            point.transform.position = new Vector3((float)(100 - 100 * System.Math.Cos(a)), 0, (float)(100 * System.Math.Sin(a)));
            point.transform.eulerAngles = new Vector3(0, i * 30, 0);
        }
        Add<Text>("txtPlayerPos");
        Add<RCCResetScene>("ResetScene");
        var zones = Add<RCC_AIBrakeZonesContainer>("Brake Zones");
        var zone = Obj("Brake Zone", zones.transform);
        zone.transform.position = new Vector3(100, 0, 100);
        zone.AddComponent<BoxCollider>().size = new Vector3(20, 4, 30);
        zone.AddComponent<RCC_AIBrakeZone>();
        zones.brakeZones.Add(zone.transform);
    }

    static void Prefabs()
    {
        for (int n = 1; n <= 9; n++)
        {
            var car = Obj("Car " + n);
            car.tag = "Player";
            car.AddComponent<Rigidbody>();
            car.AddComponent<BoxCollider>();
            car.AddComponent<Animator>();
            car.AddComponent<RCC_CarControllerV3>().engineTorque = 2000;
            car.AddComponent<RCC_CharacterController>();
            car.AddComponent<RCC_CameraConfig>();
            var sprite = car.AddComponent<CarSprite>();
            sprite.l1 = Add<Light>("Light L", car.transform);
            sprite.l2 = Add<Light>("Light R", car.transform);
            sprite.l1.enabled = sprite.l2.enabled = false;
            car.AddComponent<CarPosSprite>();
            Host.AddPrefab("Vehicles/" + n, car);

            var ai = Obj("AI Car " + n);
            ai.AddComponent<BoxCollider>();
            ai.AddComponent<SAICSmartAICar>();
            ai.AddComponent<CarPosSprite>().txtPos = Add<TextMesh>("txtPos", ai.transform);
            Host.AddPrefab("AICar/" + n, ai);

            Host.AddPrefab("Road/Prefab/" + n, Obj("Road " + n));
        }
        var map = Obj("Map");
        for (int i = 0; i < 3; i++) Add<Rock>("Rock", map.transform).transform.position = new Vector3(150 + i * 10, 0, 40);
        for (int i = 0; i < 2; i++)
        {
            var oil = Obj("Oil", map.transform);
            oil.AddComponent<OilSprite>();
            oil.AddComponent<BoxCollider>();
            oil.transform.position = new Vector3(200, 0.5f, 100 - i * 40);
        }
        Host.AddPrefab("Prefab/Map", map);
        Host.AddPrefab("Particles/OilSparkles", Add<AutoDisable>("OilSparkles").gameObject);
    }
}
