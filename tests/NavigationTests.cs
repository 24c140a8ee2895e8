/*
 * Checks scene navigation: the history GlobalSceneManager keeps for ButtonCommands.goBack, how
 * SceneLoader picks its target and when it loads, SceneController's back action, SceneCleaner,
 * LevelManager's level stepping and the home screen's module buttons. The asserts rely on this
 * build order: 01_StartScene at 0, 03_HomeScreen at 2, LevelSelectorScene at 3,
 * 04_Module1Activity1_Easy at 4, 04_Module1Activity1_Medium at 5, 05_Activity2Part1 at 7 and
 * 09_Activity3Part1 at 12.
 */
using System.Collections.Generic;
using System.Linq;
using EngineHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NavigationTests
{
    [Fact]
    public void J1_BackButtonReturnsToTheScenesLeftInTurn()
    {
        Host.NewWorld();
        Scenes.Persistent();
        GlobalSceneManager.Instance.LoadScene("03_HomeScreen");
        GlobalSceneManager.Instance.LoadScene("03_HomeScreen");
        Host.Frame();
        GlobalSceneManager.Instance.LoadScene(7);
        Host.Frame();
        Assert.Equal("05_Activity2Part1", Scenes.Active);
        Assert.Equal(7, GlobalSceneManager.Instance.CurrentSceneIndex);

        // The scene's back button is wired to ButtonCommands.goBack.
        Button back = Scenes.Make<Button>("Back");
        back.onClick.AddListener(ButtonCommands.goBack);
        Host.Click(back.gameObject);
        Host.Frame();
        Assert.Equal("03_HomeScreen", Scenes.Active);
        Assert.Equal(2, GlobalSceneManager.Instance.CurrentSceneIndex);

        ButtonCommands.goBack();
        Host.Frame();
        Assert.Equal("01_StartScene", Scenes.Active);
        // With only the start scene left, a third goBack has nowhere to go and only logs.
        ButtonCommands.goBack();
        Assert.Contains("No previous scene available for back navigation.", Host.Logs);
    }

    [Fact]
    public void J1_GoBackWithNoHistoryOnlyLogs()
    {
        Host.NewWorld("03_HomeScreen");
        Scenes.Persistent();
        ButtonCommands.goBack();
        Host.Frame(2);
        Assert.Equal("03_HomeScreen", Scenes.Active);
        Assert.Contains("No previous scene available for back navigation.", Host.Logs);
    }

    /// <summary>
    /// Builds a SceneLoader with its serialized fields set by name inside Host.Build. The defaults
    /// mean no delay, an immediate trigger and no any-key loading.
    /// </summary>
    private static SceneLoader Loader(string name, int index, int jump, float delay = 0f, bool trigger = true, bool anyKey = false)
    {
        SceneLoader loader = null;
        Host.Build(() =>
        {
            loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
            Host.Set(loader, "nextSceneName", name);
            Host.Set(loader, "nextSceneIndex", index);
            Host.Set(loader, "jump", jump);
            Host.Set(loader, "delay", delay);
            Host.Set(loader, "triggerLoadScene", trigger);
            Host.Set(loader, "enableAnyKeyLoad", anyKey);
        });
        return loader;
    }

    [Fact]
    public void J2_SceneLoaderLoadsItsSceneAfterTheDelay()
    {
        Host.NewWorld("03_HomeScreen");
        Scenes.Persistent();
        // The name "17_Activity4Part1" wins over index 5. The load also waits the 2 s delay: the
        // scene is still the home screen at 1.5 s and has changed by 2.1 s.
        Loader("17_Activity4Part1", 5, 1, delay: 2f);
        Host.Run(1.5f);
        Assert.Equal("03_HomeScreen", Scenes.Active);
        Host.Run(0.6f);
        Assert.Equal("17_Activity4Part1", Scenes.Active);
    }

    /// <summary>
    /// With an empty name, index 12 loads 09_Activity3Part1. With index -1, jump 2 from the home
    /// screen's index 2 loads index 4. With jump 0 nothing loads, and only that case logs the
    /// error.
    /// </summary>
    [Theory]
    [InlineData("", 12, 1, "09_Activity3Part1")]
    [InlineData("", -1, 2, "04_Module1Activity1_Easy")]
    [InlineData("", -1, 0, "03_HomeScreen")]
    public void J2_SceneLoaderTakesTheNameThenTheIndexThenTheJump(string name, int index, int jump, string loaded)
    {
        Host.NewWorld("03_HomeScreen");
        Scenes.Persistent();
        Loader(name, index, jump);
        Host.Frame(2);
        Assert.Equal(loaded, Scenes.Active);
        Assert.Equal(jump == 0, Host.Logs.Contains("Error: SceneLoader: No valid next scene specified. Provide a scene name, a valid scene index, or set jump > 0 for auto-loading."));
    }

    [Fact]
    public void J2_AnyKeyLoadMovesOnOnAKeyButNotOnAMouseButtonOrEscape()
    {
        Host.NewWorld("03_HomeScreen");
        Scenes.Persistent();
        // With the trigger off, only input can load. A mouse button and Escape are ignored, while
        // Return moves one scene on, from index 2 to 3.
        Loader("", -1, 1, trigger: false, anyKey: true);
        Host.PressMouseButton(0);
        Host.Frame(2);
        Host.Press(KeyCode.Escape);
        Host.Frame(2);
        Assert.Equal("03_HomeScreen", Scenes.Active);
        Host.Press(KeyCode.Return);
        Host.Frame(2);
        Assert.Equal("LevelSelectorScene", Scenes.Active);
    }

    [Fact]
    public void J3_BackButtonAndEscapeLoadTheNamedOrAnEarlierScene()
    {
        Host.NewWorld("09_Activity3Part1");
        Scenes.Persistent();
        // With neither prevSceneName nor prev set, Escape from 09_Activity3Part1 loads
        // 08_Module2SuccessScene.
        SceneController controller = Scenes.Make<SceneController>();
        Host.Press(KeyCode.Escape);
        Host.Frame(2);
        Assert.Equal("08_Module2SuccessScene", Scenes.Active);

        // Once prevSceneName is set, OnBackButtonClick loads that scene by name.
        Host.Build(() => Host.Set(controller = new GameObject("Back").AddComponent<SceneController>(), "prevSceneName", "03_HomeScreen"));
        controller.OnBackButtonClick();
        Host.Frame();
        Assert.Equal("03_HomeScreen", Scenes.Active);

        // Five back from index 2 is below the first scene: it stops at build index 0.
        Host.Build(() => Host.Set(controller = new GameObject("Back").AddComponent<SceneController>(), "prev", 5));
        Host.Frame();
        controller.OnBackButtonClick();
        Host.Frame();
        Assert.Equal("01_StartScene", Scenes.Active);

        // A scene started with no GlobalSceneManager loads it directly.
        Host.NewWorld("09_Activity3Part1");
        Scenes.Make<SceneController>();
        Host.Press(KeyCode.Escape);
        Host.Frame(2);
        Assert.Equal("08_Module2SuccessScene", Scenes.Active);
    }

    [Fact]
    public void J4_SceneCleanerKeepsOnlyWhitelistedPersistentObjects()
    {
        Host.NewWorld();
        Scenes.Persistent();
        Host.Frame();
        // The whitelist holds a new object that only shares the manager's name, yet the existing
        // GlobalSceneManager is expected to survive. The other persistent singletons and the
        // cleaner itself are expected to be gone.
        Host.Build(() => new GameObject("SceneCleaner").AddComponent<SceneCleaner>().whitelist = new List<GameObject> { new GameObject("GlobalSceneManager") });
        Host.Frame();
        Assert.True(GlobalSceneManager.Instance);
        Assert.False(MouseCursor.Instance);
        Assert.False(ClickDwellCondition.Instance);
        Assert.False(LanguageManager.Instance);
        Assert.False(Object.FindObjectOfType<SceneCleaner>());
    }

    [Fact]
    public void J5_LevelsLoadByButtonAndStepByArrowsWithinEasyToHard()
    {
        // The LevelManager lives in its level scenes, build indices 4..19; a scene outside them ends it.
        Host.NewWorld("03_HomeScreen");
        Scenes.Persistent();
        GlobalSceneManager.Instance.LoadScene("04_Module1Activity1_Medium");
        Host.Frame();
        Host.Build(() =>
        {
            LevelManager levels = new GameObject("LevelManager").AddComponent<LevelManager>();
            Host.Set(levels, "easyLevel", "04_Module1Activity1_Easy");
            Host.Set(levels, "mediumLevel", "04_Module1Activity1_Medium");
            Host.Set(levels, "hardLevel", "04_Module1Activity1_Hard");
        });
        Scenes.Make<LevelManagerReferenceScript>().LoadEasyLevel();
        Host.Frame();
        Assert.Equal("04_Module1Activity1_Easy", Scenes.Active);

        // The cursor, changed after the load, is hard-reset 2 s after it.
        Cursor.lockState = CursorLockMode.Locked;
        Host.Run(1.8f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Host.Run(0.3f);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        // Up at the easy level and Down at the hard level leave the scene unchanged; the two Down
        // presses between them step easy to medium to hard.
        var steps = new (KeyCode key, string scene)[]
        {
            (KeyCode.UpArrow, "04_Module1Activity1_Easy"), (KeyCode.DownArrow, "04_Module1Activity1_Medium"),
            (KeyCode.DownArrow, "04_Module1Activity1_Hard"), (KeyCode.DownArrow, "04_Module1Activity1_Hard"),
        };
        foreach ((KeyCode key, string scene) in steps)
        {
            Host.Press(key);
            Host.Frame(3);
            Assert.Equal(scene, Scenes.Active);
        }
        // Across the button load and all four presses, exactly two "Selected level:" lines are
        // expected.
        Assert.Equal(2, Host.Logs.Count(line => line.StartsWith("Selected level:")));

        // The level scene's own button reaches the manager that its range kept.
        Scenes.Make<LevelManagerReferenceScript>().LoadMediumLevel();
        Host.Frame(3);
        Assert.Equal("04_Module1Activity1_Medium", Scenes.Active);
        Scenes.Make<LevelManager>();
        Host.Frame();

        // Leaving for the home screen must end the manager, with no error logged at any point in
        // the test, including after the extra LevelManager made just above.
        GlobalSceneManager.Instance.LoadScene("03_HomeScreen");
        Host.Frame(3);
        Assert.False(LevelManager.Instance);
        Assert.DoesNotContain(Host.Logs, line => line.StartsWith("Error"));
    }

    [Fact]
    public void J6_HomeScreenHighlightsTheHoveredModuleAndLoadsItsScene()
    {
        // Each press is tried in a fresh home screen. Module1 leads to LevelSelectorScene, Module2
        // and Module3 lead to the first parts of Activities 3 and 4, and back leads to the
        // instruction video.
        var loads = new (System.Action<HomeScreen2> press, string scene)[]
        {
            (home => home.Module1(), "LevelSelectorScene"), (home => home.Module2(), "09_Activity3Part1"),
            (home => home.Module3(), "17_Activity4Part1"), (home => home.OnBackButtonClick(), "02_InstructionVideoScene"),
        };
        foreach ((System.Action<HomeScreen2> press, string scene) in loads)
        {
            Host.NewWorld("03_HomeScreen");
            Scenes.Persistent();
            HomeScreen2 home = Scenes.Make<HomeScreen2>();
            Host.Frame();
            GameObject[] highlights = { Scenes.Get<GameObject>(home, "m1"), Scenes.Get<GameObject>(home, "m2"), Scenes.Get<GameObject>(home, "m3") };
            Assert.All(highlights, m => Assert.False(m.activeSelf));
            // Entering module 3 and then module 2 must leave only m2 shown, so each enter handler
            // also hides the other two highlights.
            home.OnModule3Enter();
            home.OnModule2Enter();
            Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(highlights, m => m.activeSelf));
            press(home);
            Host.Frame();
            Assert.Equal(scene, Scenes.Active);
        }
    }
}
