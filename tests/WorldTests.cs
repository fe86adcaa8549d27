/*
 * Drives the game scene end to end. Each test starts the "game" scene with a named preference set,
 * advances time and feeds input through Play.Run command strings, then checks state on
 * GameManager.Instance, the player, the bots and the Engine sound and log records. Spawn places a
 * bot by hand and keeps the controller's bots list and botNum counter in step. Tests that spawn by
 * hand set MAX_BOT to 0 first, and only the first test relies on the controller's own spawning.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Takes the first prefab entry whose botType matches, so First throws if the type has no
    /// prefab. It places the bot at height 10.1 with no rotation, then adds it to bots and
    /// increments botNum, keeping the list count equal to the counter that the first test compares.
    /// </summary>
    static GameObject Spawn(BotType type, float x, float z)
    {
        var prefab = GameManager.Instance.botController.botPrefabs.First(p => p.botType == type).botGameObject;
        var bot = Object.Instantiate(prefab, new Vector3(x, 10.1f, z), Quaternion.identity);
        GameManager.Instance.botController.bots.Add(bot);
        GameManager.Instance.botController.botNum++;
        return bot;
    }

    /// <summary>
    /// Loads "game" with the given preference name and newgame 0, then lets 1.5 seconds of game
    /// time pass before the test goes on.
    /// </summary>
    static void Game(string prefs)
    {
        Play.Start("game", prefs, newgame: 0);
        Play.Run("wait 1.5");
    }

    [Fact]
    public void J9_AnimalsSpawnInTheBandAndFarOnesGo()
    {
        Game("j9spawn");
        var bots = GameManager.Instance.botController.bots;
        var spawned = new Dictionary<GameObject, Vector3>();
        // 1500 steps of 0.02 s give 30 seconds of game time. The ContainsKey filter keeps only the
        // position at which each bot was first seen.
        for (int i = 0; i < 1500; i++)
        {
            Play.Run("wait 0.02");
            foreach (var b in bots.Where(b => !spawned.ContainsKey(b)))
                spawned[b] = b.transform.position;
        }
        Assert.NotEmpty(bots);
        Assert.Contains(spawned.Keys, b => b.name == "BEAR(Clone)");
        // At its first sighting, some rabbit must be within 10 units of the origin horizontally
        // and below height 11.
        Assert.Contains(spawned, p => p.Key.name == "RABBIT(Clone)" && new Vector2(p.Value.x, p.Value.z).magnitude <= 10f && p.Value.y < 11f);
        Assert.All(bots, b => Assert.InRange(b.transform.position.y, 8f, 15f));
        // After teleporting to (-95, 11, -95) and waiting 6 s, every remaining bot must be within
        // 60 units of the player, since 3600 is 60 squared. The squared distance avoids a square
        // root.
        Play.Run("goto -95 11 -95", "wait 6");
        Assert.All(GameManager.Instance.botController.bots,
            b => Assert.True((b.transform.position - Play.Player.transform.position).sqrMagnitude <= 3600f));
        Assert.Equal(GameManager.Instance.botController.bots.Count, GameManager.Instance.botController.botNum);
    }

    [Fact]
    public void J9_J10_AggressiveAnimalChasesAndHurtsThePlayer()
    {
        Game("j9chase");
        GameManager.Instance.botController.MAX_BOT = 0;
        // The lion starts at (0, 10.1, 8). After 30 s it must be closer to the player, the
        // player's hp must be below 1, and a "Hit" sound must be recorded.
        var lion = Spawn(BotType.LION, 0, 8);
        float start = Vector3.Distance(lion.transform.position, Play.Player.transform.position);
        Play.Run("wait 30");
        Assert.True(Vector3.Distance(lion.transform.position, Play.Player.transform.position) < start);
        Assert.True(Play.Player.player.hp < 1f);
        Assert.Contains("Hit", Engine.Sounds);
    }

    [Fact]
    public void J9_HitCalmAnimalPanicsShowsItsBarAndDiesForGold()
    {
        Game("j9hunt");
        GameManager.Instance.botController.MAX_BOT = 0;
        var goat = Spawn(BotType.GOAT, 0, 2.5f);
        var bot = goat.GetComponent<Bot>();
        // Selects slot 6, aims at the goat's position and fires once. Within 0.04 s that single
        // hit must leave health at 0, award 100 gold, one kill and 2 meat, and show an empty
        // progress bar.
        Play.Run("key 6", "look 0 10.6 2.5", "button Fire1", "wait 0.04");
        Assert.True(bot.isPanicState);
        Assert.Equal(0, bot.health);
        Assert.Contains("Progress [fill 0.00]", Play.Screen());
        Assert.Equal(100, Play.Player.player.gold);
        Assert.Equal(1, Play.Player.player.statKilled);
        Assert.Equal(2, Play.Amount(ResType.MEAT_18));
        // Another 0.2 s must remove both the goat object and its entry in bots.
        Play.Run("wait 0.2");
        Assert.Null(Play.Go("GOAT(Clone)"));
        Assert.Empty(GameManager.Instance.botController.bots);
    }

    [Fact]
    public void J9_ArrowHitsAnimalAndCampfireCalms()
    {
        Game("j9arrow");
        GameManager.Instance.botController.MAX_BOT = 0;
        var bear = Spawn(BotType.BEAR, 8, 0).GetComponent<Bot>();
        // Selects slot 3 and fires at the bear at (8, 0). After 1 s the bear has 3 health and the
        // arrow is parented to it.
        Play.Run("key 3", "look 8 10.6 0", "button Fire1", "wait 1");
        Assert.Equal(3, bear.health);
        var arrow = (Arrow)Object.FindObjectOfType(typeof(Arrow));
        Assert.Equal(bear.transform, arrow.transform.parent);
        // A boar placed at (-15, 10) must be neither aggressive nor calm: within 0.1 s it is
        // expected to be in the panic state.
        var boar = Spawn(BotType.BOAR, -15, 10).GetComponent<Bot>();
        Play.Run("wait 0.1");
        Assert.False(boar.isAgressive);
        Assert.True(boar.isPanicState);
    }

    [Fact]
    public void J10_HeartbeatDeathHungerEnergyJumpAndRun()
    {
        Game("j10");
        // Damage of 0.6 starts the heartbeat and shows the hit screen, which must be hidden again
        // within 0.1 s.
        Play.Player.Damage(0.6f);
        Assert.True(GameManager.Instance.sndHeartbeat.isPlaying);
        Assert.True(Play.Player.hitScreen.activeSelf);
        Play.Run("wait 0.1");
        Assert.False(Play.Player.hitScreen.activeSelf);
        // With food at zero, 2.1 s must push hp below 0.4.
        Play.Player.player.food = 0f;
        Play.Run("wait 2.1");
        Assert.True(Play.Player.player.hp < 0.4f);
        // Standing still restores energy. The later forward-axis check compares two readings one
        // second apart while the player is moving.
        Play.Player.player.energy = 0.5f;
        Play.Run("wait 1");
        Assert.True(Play.Player.player.energy > 0.5f);
        Play.Run("axis Vertical 1", "wait 1");
        float moving = Play.Player.player.energy;
        Play.Run("wait 1");
        Assert.True(Play.Player.player.energy < moving);
        Play.Run("axis Vertical 0", "button Jump", "wait 0.1");
        Assert.True(Play.Player.transform.position.y > 11.05f);
        float e = Play.Player.player.energy;
        // The first Shift halves energy, checked to 2 decimals, and enables btnRun. The second
        // Shift must not halve it again, checked to 1 decimal. After 3.1 s btnRun turns off.
        Play.Run("button Shift");
        Assert.Equal(e / 2f, Play.Player.player.energy, 2);
        Assert.True(Play.Player.btnRun.enabled);
        Play.Run("button Shift");
        Assert.Equal(e / 2f, Play.Player.player.energy, 1);
        Play.Run("wait 3.1");
        Assert.False(Play.Player.btnRun.enabled);
        // A full point of damage kills the player: the die canvas shows, time stops and "Die"
        // plays.
        Play.Player.Damage(1f);
        Play.Run("wait 1");
        Assert.True(GameManager.Instance.canvasDie.enabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Die", Engine.Sounds);
    }

    [Fact]
    public void J16_PauseResumeReplayMenu()
    {
        Game("j16");
        Play.Run("click PauseButton", "wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(GameManager.Instance.canvasPause.enabled);
        Assert.True(Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled);
        Play.Run("click Resume", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Camera.main.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled);
        // Replay reloads "game", so "ResourceManager init" appears twice in the log, once for the
        // first load and once for the reload.
        Play.Run("click PauseButton", "wait 1", "click Replay");
        Assert.Equal("game", Engine.CurrentScene);
        Assert.Equal(2, Engine.Log.Count(l => l.Contains("ResourceManager init")));
        Play.Run("wait 1.5", "click PauseButton", "wait 1", "click Menu");
        Assert.Equal("menu", Engine.CurrentScene);
    }

    [Fact]
    public void J17_DayNightBedSleepAndWind()
    {
        Game("j17");
        var weather = Play.Player.weatherController;
        Assert.True(weather.isDay);
        // Standing at (10, 11, -10) shows the use button. Clicking it slows time to 0.2 and shows
        // one ad. After 8 s time is back to 1 and it is night with ambient light at 0.5.
        Play.Run("goto 10 11 -10", "wait 0.1");
        Assert.True(GameManager.Instance.useButtonObject.activeSelf);
        Play.Run("click UseButton", "wait 0.6");
        Assert.Equal(0.2f, Time.timeScale, 3);
        Assert.Equal(1, AdService.Shown);
        Play.Run("wait 8");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(weather.isDay);
        Assert.Equal(0.5f, weather.ambientIntensity);
        Play.Run("goto 0 11 0", "wait 0.1");
        Assert.False(GameManager.Instance.useButtonObject.activeSelf);
        var wind = Play.Go("Wind").GetComponent<AudioSource>();
        bool toggled = false;
        // Waits in 5 s steps, up to 40 of them (200 s), until the wind AudioSource becomes
        // enabled.
        for (int i = 0; i < 40 && !toggled; i++) { Play.Run("wait 5"); toggled = wind.enabled; }
        Assert.True(toggled);
    }

    [Fact]
    public void J18_BoatBoardsSteersAndLeaves()
    {
        Game("j18");
        var boat = (Boat)Object.FindObjectOfType(typeof(Boat));
        // Reaching (105, 0.5, 0) boards the boat: the player is parented to it, in_boat is set and
        // the blockers are hidden.
        Play.Run("goto 105 0.5 0", "wait 0.1");
        Assert.True(boat.isUsing);
        Assert.Equal(boat.transform, Play.Player.transform.parent);
        Assert.True(Play.Player.rfpController.in_boat);
        Assert.False(boat.blockers.activeSelf);
        Play.Run("axis Vertical 1", "wait 3");
        Assert.True(boat.transform.position.z > 1f);
        // While it moves forward, the boat's height must stay between -0.36 and -0.14.
        Assert.InRange(boat.transform.position.y, -0.36f, -0.14f);
        // Jump leaves the boat at once, with no wait, restoring the parent, the flag and the
        // blockers.
        Play.Run("axis Vertical 0", "button Jump");
        Assert.Null(Play.Player.transform.parent);
        Assert.False(Play.Player.rfpController.in_boat);
        Assert.True(boat.blockers.activeSelf);
    }

    [Fact]
    public void J19_AdNeedsTheAdObject()
    {
        Game("j19");
        GameManager.ShowAD();
        Assert.Equal(1, AdService.Shown);
        // Once the GMHZ_Show object is destroyed, a second ShowAD call must not raise the shown
        // count.
        Object.Destroy(Play.Go("GMHZ_Show"));
        Play.Run("wait 0.1");
        GameManager.ShowAD();
        Assert.Equal(1, AdService.Shown);
    }

    [Fact]
    public void J20_SmallBehaviours()
    {
        // Calls Play.Start directly and waits only 0.2 s instead of the 1.5 s in Game, so
        // LandingProbe can be seen before it is gone at 1.5 s in total.
        Play.Start("game", "j20", newgame: 0);
        Play.Run("wait 0.2");
        Assert.NotNull(Play.Go("LandingProbe"));
        Play.Run("wait 1.3");
        Assert.Null(Play.Go("LandingProbe"));
        Play.Run("click HelpOpen");
        // Help slows time to 0.1. Closing it restores 1 and destroys the overlay.
        Assert.Equal(0.1f, Time.timeScale, 3);
        Assert.True(Play.Go("HelpOverlay").activeSelf);
        Play.Run("click HelpClose");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Play.Go("HelpOverlay"));
        Play.Run("click ToiletButton", "wait 1");
        var fill = Play.Go("ToiletFill").GetComponent<UnityEngine.UI.Image>();
        Assert.InRange(fill.fillAmount, 0.99f, 1f);
        Assert.Contains(Engine.Sounds, s => s.StartsWith("ToiletSound"));
        Assert.Contains("gui: Play", Play.Screen());
        Play.Run("button Pause");
        Assert.Contains("gui: Paused", Play.Screen());
        // The Pause button switches the gui text to "Paused" and sets the animator's Speed to 0.5.
        Assert.Equal(0.5f, Play.Go("PauseTest").GetComponent<Animator>().floats["Speed"]);
        GameManager.Instance.canvasTutor.enabled = true;
        var arrow = GameManager.Instance.tutorArrows[0];
        arrow.SetActive(true);
        Play.Run("wait 0.1");
        // Between the two samples, 0.2 s apart, the tutorial arrow's scale must change while
        // staying between 0.8 and 1.2.
        float s1 = arrow.transform.localScale.x;
        Play.Run("wait 0.2");
        Assert.NotEqual(s1, arrow.transform.localScale.x);
        Assert.InRange(arrow.transform.localScale.x, 0.8f, 1.2f);
    }
}
