/*
 * Builds the "menu" and "intro" scenes in code and registers both builders with Engine under those
 * names, so loading either name runs the matching method. Both builders share the helpers below:
 * Island makes a prefab of ground and sea that each scene hands to its manager script, and
 * MainCamera makes a camera object tagged MainCamera. Menu links a weather controller, a hidden
 * loading text and three buttons to a ManuManager. Intro gives an IntroManger a drifting camera, a
 * boat, a black screen, three hidden labels, a light, water, marker positions and a skip button.
 * The builders only create and link objects; the scripts they fill in decide what happens in play.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Water;
using static Build;

/// <summary>
/// The "menu" and "intro" scenes, built in code with what their scripts use.
/// </summary>
public static class MenuScenes
{
    public static void Register()
    {
        Engine.RegisterScene("menu", Menu);
        Engine.RegisterScene("intro", Intro);
    }

    /// <summary>The island seen behind the menu and the intro: ground and water, no gameplay.</summary>
    static GameObject Island()
    {
        // Engine.Prefab keeps the island and its Ground and Sea children out of the scene until it
        // is instantiated, so each manager gets a template rather than live ground.
        var island = Engine.Prefab(Obj("Island"));
        var ground = Obj("Ground", island.transform, 0, 5, 0);
        ground.tag = "Ground";
        Box<BoxCollider>(ground, 200, 10, 200);
        var sea = Obj("Sea", island.transform, 0, -1, 0);
        sea.tag = "Water";
        sea.layer = 4;
        Box<BoxCollider>(sea, 600, 2, 600, true);
        return island;
    }

    static Camera MainCamera(float x, float y, float z)
    {
        var cam = Obj("Main Camera", null, x, y, z);
        cam.tag = "MainCamera";
        return cam.AddComponent<Camera>();
    }

    static void Menu()
    {
        MainCamera(0, 30, -120);
        var sun = Obj("Sun").AddComponent<Light>();
        var weather = Obj("Weather").AddComponent<WeatherController>();
        weather.sun = sun;
        weather.isMenuScene = true;
        weather.sndDay = new[] { Snd("DayAmbience", weather.transform) };
        weather.sndNight = new[] { Snd("NightAmbience", weather.transform) };

        var canvas = Canvas("MenuCanvas");
        var menu = Obj("Menu").AddComponent<ManuManager>();
        menu.island = Island();
        menu.loadingText = Txt("Loading", canvas.transform, "Loading...").gameObject;
        menu.loadingText.SetActive(false);
        menu.feedbacklink = "https://example.org/island-feedback";
        Btn("NewGame", canvas.transform, menu.NewGame);
        Btn("LoadGame", canvas.transform, menu.LoadGame);
        Btn("Feedback", canvas.transform, menu.FeedBack);
    }

    static void Intro()
    {
        var cam = MainCamera(0, 20, -150);
        var move = cam.gameObject.AddComponent<AutoMoveAndRotate>();
        // AutoMoveAndRotate adds this much per second of scaled time, so at 2 units on z the
        // camera goes from z -150 to -130 in ten seconds.
        move.moveUnitsPerSecond = new Vector3(0, 0, 2);

        var canvas = Canvas("IntroCanvas");
        var intro = Obj("Intro").AddComponent<IntroManger>();
        intro.island = Island();
        intro.boat = Obj("IntroBoat", null, 30, 0, -90).AddComponent<IntroBoat>();
        intro.boat.turn = true;
        intro.blackScreen = Img("BlackScreen", canvas.transform, Spr("black"));
        intro.blackScreen.color = Color.black;
        intro.label1 = Txt("Label1", canvas.transform, "Somewhere in the ocean...").gameObject;
        intro.label2 = Txt("Label2", canvas.transform, "The storm took everything.").gameObject;
        intro.label3 = Txt("Label3", canvas.transform, "Survive.").gameObject;
        // The three story labels start inactive, as does the loading text in Menu.
        intro.label1.SetActive(false);
        intro.label2.SetActive(false);
        intro.label3.SetActive(false);
        intro.ambColor = new Color(0.4f, 0.45f, 0.6f);
        intro.sun = Obj("Sun").AddComponent<Light>();
        intro.water = Obj("Water", null, 0, 0, 0).AddComponent<Water>();
        intro.pos1 = Obj("Pos1", null, 40, 5, -100).transform;
        intro.pos2 = Obj("Pos2", null, 40, 5, -60).transform;
        intro.boatPos = Obj("BoatPos", null, 45, 0, -80).transform;
        Btn("Skip", canvas.transform, intro.SkipIntro);
    }
}
