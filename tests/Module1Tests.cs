/*
 * Tests module 1's lane courses, the car-shaped mouse cursor and the success screen. Each test
 * steps a simulated world with Host and names the scripts' fields to Scenes as strings. Lanes
 * builds a course scene with its activity, back button, escape menu with hidden UI and chance
 * counter, then runs one frame before any assert. Most timed checks run just short of a delay and
 * then just past it, so a test fails if the delay moves either way. Activity handlers are called
 * by name through reflection, so a renamed member fails at run time rather than at compile time.
 */
using Cyletix.Core.Modules;
using EngineHost;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module1Tests
{
    /// <summary>A module 1 scene: the activity, its back button, escape menu and chances.</summary>
    private static T Lanes<T>(string scene) where T : MonoBehaviour
    {
        Host.NewWorld(scene);
        Scenes.Persistent();
        T activity = null;
        Host.Build(() =>
        {
            activity = Scenes.Fill(new GameObject("Activity").AddComponent<T>());
            new GameObject("BackButton").AddComponent<SceneController>();
            var menuUI = new GameObject("EscapeMenuUI");
            // The escape menu's UI starts hidden; the off-path test expects it shown once the
            // chances reach 0 and hidden again after a retry.
            menuUI.SetActive(false);
            Host.Set(new GameObject("EscapeMenu").AddComponent<EscapeMenu2>(), "escapeMenuUI", menuUI);
            // The 10 given here lines up with the "Chances: 10" that the off-path test reads after
            // a retry.
            Scenes.Fill(new GameObject("Chances").AddComponent<ChancesLeft>(), 10);
        });
        // One frame runs before the activity is handed back, so the first asserts see the scene
        // after its start-up.
        Host.Frame();
        return activity;
    }

    private static void Trigger(object activity, params string[] triggers)
    {
        // GetMethod with only a name finds public methods only: a misspelt or non-public name
        // gives null and a NullReferenceException, and an overloaded name throws
        // AmbiguousMatchException.
        foreach (string trigger in triggers) activity.GetType().GetMethod(trigger).Invoke(activity, null);
    }

    /// <summary>
    /// Wins the six lanes in order; each next lane shows 3 s after its win popup, though the cursor
    /// touches the path again meanwhile.
    /// </summary>
    private static void WinTheCourse(object activity)
    {
        // The lanes in play order, each with the triggers that win it; the two-sided lanes need
        // both ends and then the centre.
        var course = new (string lane, string[] triggers)[]
        {
            ("leftPath", new[] { "OnLeftTrigger" }), ("rightPath", new[] { "OnRightTrigger" }),
            ("leftRightPath", new[] { "OnLeftTrigger", "OnRightTrigger", "OnCenterTrigger" }),
            ("topPath", new[] { "OnTopTrigger" }), ("bottomPath", new[] { "OnBottomTrigger" }),
            ("topBottomPath", new[] { "OnTopTrigger", "OnBottomTrigger", "OnCenterTrigger" }),
        };
        foreach ((string lane, string[] triggers) in course)
        {
            Assert.True(Scenes.Shown(activity, lane), lane);
            Trigger(activity, triggers);
            Assert.True(Scenes.Shown(activity, "winPopWindow"));
            Host.Run(1f);
            // Touching the path 1 s into the wait must neither restart nor cancel the timer; a
            // restart would keep this lane up at 3.1 s, and the next pass's first assert would
            // fail.
            Trigger(activity, "OnPath");
            Host.Run(1.9f);
            // At 2.9 s after the win the finished lane is still up; the 0.2 s run takes the wait
            // past 3 s.
            Assert.True(Scenes.Shown(activity, lane), lane);
            Host.Run(0.2f);
        }
    }

    [Fact]
    public void J11_TheCourseRunsFromTitleToVideoThroughSixLanesToTheNextScene()
    {
        Module1Activity1 activity = Lanes<Module1Activity1>("04_Module1Activity1_Easy");
        VideoPlayerController video = Scenes.Video();
        video.Module1Activity1 = activity;
        GameObject press = Scenes.Get<GameObject>(activity, "pressAnyBtn");
        // Hidden first, so the checks below can see the video controller turn it on again.
        press.SetActive(false);
        Assert.True(activity.backButtonObj.activeSelf);
        Assert.False(activity.escapeMenuObj.activeSelf);
        // The title screen gives way to the video screen by 3.1 s.
        Host.Run(3.1f);
        Assert.True(Scenes.Shown(activity, "videoScreen"));
        Assert.False(Scenes.Shown(activity, "titleScreen"));

        // 3 s after the video plays, the press-any button hands the learner on.
        Host.Click(Scenes.Get<Button>(video, "mainPlayBtn").gameObject);
        Host.Run(2.9f);
        Assert.False(press.activeSelf);
        Host.Run(0.2f);
        Assert.True(press.activeSelf);
        // Skipping the video puts the mouse at (960, 540), locks the cursor, shows the escape menu
        // and hides the back button.
        activity.SkipBtn();
        Host.Frame();
        Assert.Equal(new Vector2(960f, 540f), (Vector2)Input.mousePosition);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(activity.escapeMenuObj.activeSelf);
        Assert.False(activity.backButtonObj.activeSelf);
        // The lock holds through 4.8 s after the skip and has become Confined by 5.1 s, when the
        // green icon shows.
        Host.Run(4.8f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Host.Run(0.3f);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.True(Scenes.Shown(activity, "greenIcon"));

        WinTheCourse(activity);
        // Winning the easy level's last lane loads the medium level.
        Assert.Equal("04_Module1Activity1_Medium", Scenes.Active);
    }

    [Fact]
    public void J11_OffPathCostsAChanceAndRetriesUntilNoneAreLeft()
    {
        Module1Activity1 activity = Lanes<Module1Activity1>("04_Module1Activity1_Easy");
        activity.SkipBtn();
        Host.Run(5.2f);
        TMP_Text chances = Scenes.Get<TMP_Text>(activity.chancesLeft, "chancesLeftText");

        // Back on the path before the release: the cursor stays held.
        activity.OffPath();
        Assert.Equal("Chances: 9", chances.text);
        Host.Frame();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        activity.OnPath();
        Host.Run(5.2f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // Nine more steps off take the count from 9 to 0, which opens the escape menu UI and frees
        // the cursor.
        for (int i = 0; i < 9; i++) activity.OffPath();
        Assert.Equal("Chances: 0", chances.text);
        Assert.True(Scenes.Get<GameObject>(activity.escapeMenu, "escapeMenuUI").activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        ((IModuleActivity)activity).RetryScreen();
        Assert.Equal("Chances: 10", chances.text);
        Assert.False(Scenes.Get<GameObject>(activity.escapeMenu, "escapeMenuUI").activeSelf);
    }

    [Fact]
    public void J11_SkipAndScreenNavigationMoveBetweenLanesAndOut()
    {
        // The hard level's last lane goes on to module 2.
        Module1Activity1 activity = Lanes<Module1Activity1>("04_Module1Activity1_Hard");
        IModuleActivity screens = activity;
        activity.SkipBtn();
        // Traced: leftPath; NextScreen goes to rightPath; SkipActivity goes to topPath and passes
        // over leftRightPath; PreviousScreen goes back to leftRightPath; two more SkipActivity
        // calls leave the hard level for module 2.
        screens.NextScreen();
        Assert.True(Scenes.Shown(activity, "rightPath"));
        activity.SkipActivity();
        Assert.True(Scenes.Shown(activity, "topPath"));
        Assert.False(Scenes.Shown(activity, "rightPath"));
        screens.PreviousScreen();
        Assert.True(Scenes.Shown(activity, "leftRightPath"));
        activity.SkipActivity();
        activity.SkipActivity();
        Host.Frame();
        Assert.Equal("05_Activity2Part1", Scenes.Active);

        // On the easy level's first lane, PreviousScreen leaves the course for the home screen.
        activity = Lanes<Module1Activity1>("04_Module1Activity1_Easy");
        activity.SkipBtn();
        ((IModuleActivity)activity).PreviousScreen();
        Host.Frame();
        Assert.Equal("03_HomeScreen", Scenes.Active);
    }

    [Fact]
    public void J12_TheNewCourseEndsIn05Activity2Part1()
    {
        Module1Activity1New activity = Lanes<Module1Activity1New>("04_Module1Activity1_Medium");
        Host.Run(3.1f);
        Assert.True(Scenes.Shown(activity, "videoScreen"));
        activity.SkipBtn();
        Host.Frame();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Host.Run(5.1f);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        // The BR track turns the car to 330°, as in the track table of the next test.
        Trigger(activity, "CursorOnBRTrack");
        Assert.Equal(330f, MouseCursor.Instance.transform.eulerAngles.z, 3);
        WinTheCourse(activity);
        // Started in the medium level, the new course goes on to 05_Activity2Part1 after its last
        // lane.
        Assert.Equal("05_Activity2Part1", Scenes.Active);
    }

    [Fact]
    public void J13_TheCarFollowsTheMouseTurnsWithEachTrackAndKeepsItsStateOverAPause()
    {
        Module1Activity1 activity = Lanes<Module1Activity1>("04_Module1Activity1_Medium");
        MouseCursor cursor = MouseCursor.Instance;
        var renderer = cursor.GetComponent<SpriteRenderer>();
        Transform car = cursor.transform;
        // A camera at z = -10 is made before the mouse moves. With the mouse at (1920, 540), the
        // car ends at x = 5 × 16/9 ≈ 8.889 and y = 0, both checked to 3 decimals.
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
        Host.MoveMouse(1920f, 540f);
        Host.Frame();
        Assert.Equal(5f * 16f / 9f, car.position.x, 3);
        Assert.Equal(0f, car.position.y, 3);

        // Each track method shows the car sprite and turns it to a fixed angle: the axis tracks to
        // multiples of 90°, the diagonals to 30° off the horizontal.
        var tracks = new (string method, float angle)[]
        {
            ("CursorOnLeftTrack", 180f), ("CursorOnRightTrack", 0f), ("CursorOnTopTrack", 90f), ("CursorOnBottomTrack", 270f),
            ("CursorOnBLTrack", 210f), ("CursorOnTRTrack", 30f), ("CursorOnTLTrack", 150f), ("CursorOnBRTrack", 330f),
        };
        foreach ((string method, float angle) in tracks)
        {
            Trigger(activity, method);
            Assert.Equal("car", renderer.sprite.name);
            Assert.Equal(angle, car.eulerAngles.z, 3);
        }

        Cursor.lockState = CursorLockMode.Confined;
        // Pausing shows the paused sprite upright and frees the cursor. Unpausing restores the car
        // sprite, the last angle (330° from the BR track) and the Confined lock set before the
        // pause.
        cursor.ToggleEscape(true);
        Assert.Equal("paused", renderer.sprite.name);
        Assert.Equal(0f, car.eulerAngles.z);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        cursor.ToggleEscape(false);
        Assert.Equal("car", renderer.sprite.name);
        Assert.Equal(330f, car.eulerAngles.z, 3);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);

        // SetCursorOff hides the renderer. ResetCursor shows it again with the plain cursor sprite
        // and keeps the lock, while HardResetCursor also frees the lock.
        cursor.SetCursorOff();
        Assert.False(renderer.enabled);
        cursor.ResetCursor();
        Assert.True(renderer.enabled);
        Assert.Equal("cursor", renderer.sprite.name);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        cursor.HardResetCursor();
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        // Each sound needs an AudioSource in the field correctAudio or wrongAudio before
        // PlayCorrectAudio or PlayWrongAudio runs.
        foreach (string sound in new[] { "Correct", "Wrong" })
        {
            var source = new GameObject(sound).AddComponent<AudioSource>();
            Host.Set(cursor, sound.ToLower() + "Audio", source);
            typeof(MouseCursor).GetMethod("Play" + sound + "Audio").Invoke(cursor, null);
            Assert.True(source.isPlaying);
        }
    }

    [Fact]
    public void J14_SuccessMovesOnAfterFiveSecondsUnlessAKeyReturnsToTheStart()
    {
        Host.NewWorld("04_Module1Activity1_Hard");
        Scenes.Persistent();
        // Left alone, the success screen stays through 4.9 s and has loaded 05_Activity2Part1 by
        // 5.1 s.
        Scenes.Make<Module1SuccessScreen>();
        Host.Run(4.9f);
        Assert.Equal("04_Module1Activity1_Hard", Scenes.Active);
        Host.Run(0.2f);
        Assert.Equal("05_Activity2Part1", Scenes.Active);

        Host.NewWorld("04_Module1Activity1_Hard");
        Scenes.Persistent();
        Scenes.Make<Module1SuccessScreen>();
        Host.Run(2f);
        // A Space press at 2 s instead returns to the start scene within two frames.
        Host.Press(KeyCode.Space);
        Host.Frame(2);
        Assert.Equal("01_StartScene", Scenes.Active);
    }
}
