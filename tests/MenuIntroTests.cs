/*
 * Tests for the menu and intro scenes: the menu's island, culling and weather, its New Game and
 * Load Game buttons, and the intro timeline and its Skip button. Scene changes are read from
 * Engine.CurrentScene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuIntroTests
{
    [Fact]
    public void J1_MenuSpawnsIslandSetsCullingAndStartsGames()
    {
        Play.Start("menu", "j1");
        Play.Run("wait 0.5");
        Assert.NotNull(Play.Go("Island(Clone)"));
        // Layers 8 and 9 get cull distances of 250 and 350.
        Assert.Equal(250f, Camera.main.layerCullDistances[8]);
        Assert.Equal(350f, Camera.main.layerCullDistances[9]);
        Assert.True(Object.FindObjectOfType(typeof(WeatherController)) is WeatherController w && w.isMenuScene);
        Play.Run("click Feedback");
        // The host prints opened URLs instead of opening them.
        Assert.Contains("opened: https://example.org/island-feedback", Play.Screen());
        Play.Run("click NewGame");
        Assert.Equal(1, PlayerPrefs.GetInt("newgame"));
        Assert.Equal("game", Engine.CurrentScene);

        Play.Start("menu", "j1", keepPrefs: true);
        Play.Run("click LoadGame");
        // Load Game sets newgame to 0, where New Game set it to 1, and both switch to the game
        // scene.
        Assert.Equal(0, PlayerPrefs.GetInt("newgame"));
        Assert.Equal("game", Engine.CurrentScene);
    }

    [Fact]
    public void J1_MenuFogFollowsTheLight()
    {
        Play.Start("menu", "j1fog");
        Play.Run("wait 20");
        var w = (WeatherController)Object.FindObjectOfType(typeof(WeatherController));
        // With ambientIntensity 0.9, fog starts at (0.9-0.5)*50 = 20 and ends at 100 + 0.4*175 =
        // 170.
        Assert.Equal((w.ambientIntensity - 0.5f) * 50, RenderSettings.fogStartDistance, 3);
        Assert.Equal(100 + (w.ambientIntensity - 0.5f) * 175, RenderSettings.fogEndDistance, 3);
    }

    [Fact]
    public void J2_IntroTimelineLoadsTheGame()
    {
        Play.Start("intro", "j2");
        Play.Run("wait 3");
        Assert.Contains("Label1: Somewhere in the ocean...", Play.Screen());
        Play.Run("wait 11");
        Assert.Contains("Label2:", Play.Screen());
        Assert.Equal(250f, RenderSettings.fogEndDistance);
        Assert.False(Camera.main.GetComponent<UnityStandardAssets.Utility.AutoMoveAndRotate>().enabled);
        Assert.True(Camera.main.transform.position.z > -100f);
        Play.Run("wait 10");
        // At 24 seconds the intro still shows its last label. The game scene loads about a second
        // later.
        Assert.Equal("intro", Engine.CurrentScene);
        Assert.Contains("Label3: Survive.", Play.Screen());
        Play.Run("wait 1.1");
        Assert.Equal("game", Engine.CurrentScene);
    }

    [Fact]
    public void J2_SkipLoadsAtOnceAndOnlyOnce()
    {
        Play.Start("intro", "j2skip");
        Play.Run("wait 1", "click Skip");
        Assert.Equal("game", Engine.CurrentScene);
        Play.Run("wait 30");
        // A single ResourceManager init line shows the game scene was built only once after Skip.
        Assert.Single(Engine.Log, l => l.Contains("ResourceManager init"));
    }
}
