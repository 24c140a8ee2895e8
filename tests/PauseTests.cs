/*
 * Covers pausing and failure handling: EscapeMenu2 toggling its menu UI, Time.timeScale and the
 * cursor; its navigation actions; and the chance counters and fail popup that open a failure
 * window. Menu() gives each test an escape menu whose UI starts hidden. Tests set Time.timeScale
 * or Cursor.lockState beforehand to check that the code under test restores them.
 */
using System.Linq;
using EngineHost;
using TMPro;
using UnityEngine;
using Xunit;

public class PauseTests
{
    /// <summary>
    /// The menu UI is made inactive before it is set as the menu's escapeMenuUI, so each test
    /// starts with the menu closed.
    /// </summary>
    private static EscapeMenu2 Menu()
    {
        EscapeMenu2 menu = null;
        var menuUI = new GameObject("EscapeMenuUI");
        menuUI.SetActive(false);
        Host.Build(() => Host.Set(menu = new GameObject("EscapeMenu").AddComponent<EscapeMenu2>(), "escapeMenuUI", menuUI));
        return menu;
    }

    [Fact]
    public void J7_EscapePausesTheActivityAndEscapeAgainResumesByReloadingTheScene()
    {
        Host.NewWorld("05_Activity2Part1");
        Scenes.Persistent();
        Activity2Part2 activity = null;
        EscapeMenu2 menu = null;
        Host.Build(() =>
        {
            // With an Activity2Part2 in the scene, Escape after 1 s opens the menu, stops time and
            // logs "Game Paused".
            activity = Scenes.Fill(new GameObject("Activity").AddComponent<Activity2Part2>(), 3);
            menu = Menu();
        });
        GameObject menuUI = Scenes.Get<GameObject>(menu, "escapeMenuUI");
        Host.Run(1f);
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(menuUI.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Game Paused", Host.Logs);

        // The second Escape closes the menu and restores time. It also reloads the same scene, so
        // the activity built above is destroyed.
        Host.Frame();
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.False(menuUI.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Game Resumed", Host.Logs);
        Host.Frame();
        Assert.Equal("05_Activity2Part1", Scenes.Active);
        Assert.False(activity);
    }

    [Fact]
    public void J7_WithNoActivityEscapeStopsTimeAndGameOverBlocksEscape()
    {
        Host.NewWorld("03_HomeScreen");
        MouseCursor cursor = Scenes.Persistent();
        var renderer = cursor.GetComponent<SpriteRenderer>();
        EscapeMenu2 menu = Menu();
        GameObject menuUI = Scenes.Get<GameObject>(menu, "escapeMenuUI");
        // The cursor is put on the track and given the Confined lock before pausing, so the test
        // can see what the pause changes and what is restored after it.
        cursor.CursorOnTLTrack();
        Cursor.lockState = CursorLockMode.Confined;
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(menuUI.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("paused", renderer.sprite.name);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        // ToggleEscapeMenuGameOver(false) brings back the "car" sprite at 150 degrees and the
        // Confined lock set before the pause.
        menu.ToggleEscapeMenuGameOver(false);
        Assert.Equal("car", renderer.sprite.name);
        Assert.Equal(150f, cursor.transform.eulerAngles.z, 3);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        // With game over set, Escape does not close the menu; only ToggleEscapeMenuGameOver(false)
        // closes it and sets time back to 1.
        menu.ToggleEscapeMenuGameOver(true);
        Host.Frame();
        Host.Press(KeyCode.Escape);
        Host.Frame(2);
        Assert.True(menuUI.activeSelf);
        menu.ToggleEscapeMenuGameOver(false);
        Assert.False(menuUI.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J7_MenuActionsLoadWhatTheyNameAndRejectScenesOutsideTheBuild()
    {
        Host.NewWorld("05_Activity2Part1");
        Scenes.Persistent();
        EscapeMenu2 menu = Menu();
        // All actions start from 05_Activity2Part1 at index 7. A gap of -2 lands on index 5,
        // medium. An unknown name, index 29 and ActionPrevious(-6), which gives 5 - 6 = -1, are
        // each refused with a log and leave the scene as it was. Every action, refused or not,
        // sets time back to 1.
        var actions = new (System.Action act, string scene)[]
        {
            (() => menu.ActionSkip(), "05_Activity2Part1_Easy"), (() => menu.ActionPrevious(), "05_Activity2Part1"),
            (() => menu.ActionHome(), "03_HomeScreen"), (() => menu.ActionLoadSceneByName("17_Activity4Part1"), "17_Activity4Part1"),
            (() => menu.ActionLoadSceneById(7), "05_Activity2Part1"), (() => menu.ActionLoadSceneByGap(-2), "04_Module1Activity1_Medium"),
            (() => menu.ActionLoadSceneByName("Nowhere"), "04_Module1Activity1_Medium"), (() => menu.ActionLoadSceneById(29), "04_Module1Activity1_Medium"),
            (() => menu.ActionPrevious(-6), "04_Module1Activity1_Medium"),
        };
        foreach ((System.Action act, string scene) in actions)
        {
            Time.timeScale = 0f; // as the open menu leaves it
            act();
            Host.Frame();
            Assert.Equal(scene, Scenes.Active);
            Assert.Equal(1f, Time.timeScale);
        }
        Assert.Contains("Error: Scene name 'Nowhere' is not found in build settings.", Host.Logs);
        Assert.Contains("Error: Scene index 29 is out of range.", Host.Logs);
        Assert.Contains("Warning: Cannot navigate to scene with index: -1", Host.Logs);
    }

    [Fact]
    public void J8_ChancesCountDownToGameOverAndRefill()
    {
        Host.NewWorld("05_Activity2Part1");
        Scenes.Persistent();
        EscapeMenu2 menu = Menu();
        ChancesLeft chances = null;
        // The escape menu serves as the game-over window for ten chances; the RectTransform is
        // added for the position checks at the end.
        Host.Build(() => (chances = Scenes.Fill(new GameObject("Chances").AddComponent<ChancesLeft>(), 10)).escapeMenu = menu);
        chances.gameObject.AddComponent<RectTransform>();
        TMP_Text text = Scenes.Get<TMP_Text>(chances, "chancesLeftText");
        Host.Frame();
        chances.ShowChancesLeft();
        Assert.Equal("Chances: 10", text.text);
        chances.DecreaseChances();
        Assert.Equal("Chances: 9", text.text);
        Assert.False(Scenes.Get<GameObject>(menu, "escapeMenuUI").activeSelf);

        Cursor.lockState = CursorLockMode.Locked;
        // Ten more decreases from 9 would pass zero, but the text stops at 0. Reaching 0 opens the
        // menu and unlocks and shows the cursor.
        for (int i = 0; i < 10; i++) chances.DecreaseChances();
        Assert.Equal("Chances: 0", text.text);
        Assert.True(Scenes.Get<GameObject>(menu, "escapeMenuUI").activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);

        // Closing the fail window hides the menu and shows every indicator again, and
        // ResetChancesLeft restores the count of 10.
        chances.CloseFailWindow();
        Assert.False(Scenes.Get<GameObject>(menu, "escapeMenuUI").activeSelf);
        Assert.All(Scenes.Get<GameObject[]>(chances, "chances"), c => Assert.True(c.activeSelf));
        chances.ResetChancesLeft();
        Assert.Equal("Chances: 10", text.text);

        var panel = (RectTransform)chances.transform;
        chances.ChangePostion();
        Assert.Equal(-757f, panel.anchoredPosition.x);
        chances.OriginalPosition();
        Assert.Equal(11f, panel.anchoredPosition.x);
    }

    [Fact]
    public void J9_EachFailureOpensTheFailWindowAndHidesAnIndicator()
    {
        Host.NewWorld("05_Activity2Part1");
        Scenes.Persistent();
        // ChancesLeftNew opens popFailWindow on each failure and hides indicators from the end:
        // two failures leave 8 shown with index 9 off. Closing the window refills all 10.
        ChancesLeftNew chances = Scenes.Make<ChancesLeftNew>(arrays: 10);
        GameObject window = Scenes.Get<GameObject>(chances, "popFailWindow");
        GameObject[] indicators = Scenes.Get<GameObject[]>(chances, "chances");
        Host.Frame();
        chances.ShowChancesLeft();
        chances.CloseFailWindow();
        chances.DecreaseChances();
        chances.DecreaseChances();
        Assert.True(window.activeSelf);
        Assert.Equal(8, chances.GetRetriesLeft());
        Assert.Equal(8, indicators.Count(c => c.activeSelf));
        Assert.False(indicators[9].activeSelf);

        chances.CloseFailWindow();
        Assert.False(window.activeSelf);
        Assert.Equal(10, chances.GetRetriesLeft());
        Assert.All(indicators, c => Assert.True(c.activeSelf));
    }

    [Fact]
    public void J10_TheThirdFailureOpensThePopupAndFreesTheCursorAndHomeLeaves()
    {
        Host.NewWorld("05_Activity2Part1");
        MouseCursor cursor = Scenes.Persistent();
        PopupWindow popup = null;
        Host.Build(() => Host.Set(popup = Scenes.Fill(new GameObject("Popup").AddComponent<PopupWindow>()), "mouseCursor", cursor));
        GameObject window = Scenes.Get<GameObject>(popup, "popupWindow");
        Host.Frame();
        Cursor.lockState = CursorLockMode.Locked;
        // Fail counts add up. Two single failures keep the popup closed, and the third opens it
        // and unlocks the cursor; RetryActivity closes it again.
        popup.SetFailCount(1);
        popup.SetFailCount(1);
        Host.Frame();
        Assert.False(window.activeSelf);
        popup.SetFailCount(1);
        Host.Frame();
        Assert.True(window.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        popup.RetryActivity();
        Assert.False(window.activeSelf);
        popup.HomeScreen();
        Host.Frame();
        Assert.Equal("03_HomeScreen", Scenes.Active);
    }
}
