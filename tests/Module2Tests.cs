/*
 * Tests module 2: the text and video intro of Activity2Part1, the two path exercises
 * Activity2Part2 and Activity2Part3, and the success screen with its medal. The path tests follow
 * each exercise through a 5 s countdown, the stages of its paths and the orange hotspot, with
 * pauses and early exits. A restart shows as the activity object being destroyed while the active
 * scene keeps its name; UnityEngine.Object's bool conversion checks this.
 */
using EngineHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Module2Tests
{
    /// <summary>
    /// Reads one element of a GameObject array field. The path fields use element 0 while waiting,
    /// 1 once the path is entered and 2 after it is left.
    /// </summary>
    private static bool Shown(object script, string field, int index) => Scenes.Get<GameObject[]>(script, field)[index].activeSelf;

    /// <summary>A path exercise in the last module 2 level, before the module's success scene.</summary>
    private static T Paths<T>() where T : MonoBehaviour
    {
        Host.NewWorld("05_Activity2Part1_Hard");
        Scenes.Persistent();
        // The path arrays read below use indices 0 to 2.
        T activity = Scenes.Make<T>(arrays: 3);
        Host.Frame();
        return activity;
    }

    [Fact]
    public void J15_ThreeTextsThenTheVideoWithTheBackButtonThenSkipMovesOn()
    {
        Host.NewWorld("05_Activity2Part1_Easy");
        Scenes.Persistent();
        Activity2Part1 activity = null;
        VideoPlayerController video = null;
        Host.Build(() =>
        {
            var menuUI = new GameObject("EscapeMenuUI");
            menuUI.SetActive(false);
            var escape = new GameObject("Escape");
            Host.Set(escape.AddComponent<EscapeMenu2>(), "escapeMenuUI", menuUI);
            // escObj is the escape menu's object; the intro shows it with the third text and hides
            // it when the video comes up.
            activity = Scenes.Fill(Host.Set(new GameObject("Activity").AddComponent<Activity2Part1>(), "escObj", escape));
            (video = Scenes.Video()).Activity2Part1 = activity;
        });
        Host.Frame();
        Assert.True(Scenes.Shown(activity, "firstText"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // The three texts change every 5 s, and the video, its press-any button and the back
        // button follow 5 s after the third text.
        Host.Run(5f);
        Assert.True(Scenes.Shown(activity, "secondText"));
        Assert.False(Scenes.Shown(activity, "firstText"));
        Host.Run(5f);
        Assert.True(Scenes.Shown(activity, "thirdText"));
        Assert.True(Scenes.Shown(activity, "escObj"));
        Host.Run(5f);
        Assert.True(Scenes.Shown(activity, "VideoModule"));
        Assert.True(Scenes.Shown(activity, "pressAnyBtn"));
        Assert.True(Scenes.Shown(activity, "backObj"));
        Assert.False(Scenes.Shown(activity, "escObj"));

        // 3 s after the video plays, the press-any button is handed back.
        GameObject press = Scenes.Get<GameObject>(activity, "pressAnyBtn");
        press.SetActive(false);
        Host.Click(Scenes.Get<Button>(video, "mainPlayBtn").gameObject);
        // The same 3 s bracket as in module 1: the button is still hidden 2.9 s after the play
        // click and shown at 3.1 s.
        Host.Run(2.9f);
        Assert.False(press.activeSelf);
        Host.Run(0.2f);
        Assert.True(press.activeSelf);

        Cursor.lockState = CursorLockMode.Locked;
        // Escape held for one frame and released on the next frees the locked cursor.
        Host.Hold(KeyCode.Escape);
        Host.Frame();
        Host.Release(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        // Skipping loads the next level of the same activity.
        activity.SkipBtn();
        Host.Frame();
        Assert.Equal("05_Activity2Part1_Medium", Scenes.Active);
    }

    [Fact]
    public void J16_TheBentPathIsFollowedToTheHotspotAndTheNextScene()
    {
        Activity2Part2 activity = Paths<Activity2Part2>();
        Assert.True(Scenes.Shown(activity, "countDown"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // The countdown keeps the cursor locked for 5 s. It then hides, frees the cursor and moves
        // the mouse to (1440, 540), with the short right path's first stage showing.
        Host.Run(5f);
        Assert.False(Scenes.Shown(activity, "countDown"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(new Vector2(1440f, 540f), (Vector2)Input.mousePosition);
        Assert.True(Shown(activity, "ShortRightPath", 0));

        activity.OnRightPathEnter();
        Assert.True(Shown(activity, "ShortRightPath", 1));
        // Reaching the right end shows the third text and the green boundary, then, after 2 s, the
        // fourth text and the long left path.
        activity.OnRightTrigger();
        Host.Frame();
        Assert.True(Scenes.Shown(activity, "thirdText"));
        Assert.True(Scenes.Shown(activity, "rightGreenBoundary"));
        Host.Run(2f);
        Assert.True(Scenes.Shown(activity, "fourthText"));
        Assert.True(Shown(activity, "LongLeftPath", 0));

        activity.OnLeftPathEnter();
        Assert.True(Shown(activity, "LongLeftPath", 1));
        // The hotspot shows the tick and the green hotspot and starts the correct sound at once.
        activity.OnOrangeHotspot();
        Host.Frame();
        Assert.True(Scenes.Shown(activity, "tickAnim"));
        Assert.True(Scenes.Shown(activity, "greenhotspot"));
        Assert.True(activity.correct.isPlaying);
        activity.OnGreenPathExit();
        // A second after leaving the green path, the fifth text replaces the tick and the cursor
        // locks again. The success scene follows between 5.9 and 6.1 s after the exit.
        Host.Run(1f);
        Assert.True(Scenes.Shown(activity, "fifthText"));
        Assert.False(Scenes.Shown(activity, "tickAnim"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Host.Run(4.9f);
        Assert.Equal("05_Activity2Part1_Hard", Scenes.Active);
        Host.Run(0.2f);
        Assert.Equal("08_Module2SuccessScene", Scenes.Active);
    }

    [Fact]
    public void J16_LeavingThePathRestartsUnlessReEnteredAndAPauseHoldsTheTimers()
    {
        Activity2Part2 activity = Paths<Activity2Part2>();
        // While paused, the countdown stays up even after 6 s; once resumed, it runs its 5 s.
        activity.PauseGame();
        Host.Run(6f);
        Assert.True(Scenes.Shown(activity, "countDown"));
        activity.ResumeGame();
        Host.Run(5f);
        Assert.False(Scenes.Shown(activity, "countDown"));

        activity.OnRightPathExit();
        Assert.True(Shown(activity, "ShortRightPath", 2));
        // Leaving the path shows stage 2. Coming back within 0.3 s prevents the restart, and the
        // activity still exists a second later.
        Host.Run(0.3f);
        activity.OnRightPathEnter();
        Host.Run(1f);
        Assert.True(activity);

        activity.OnRightPathExit();
        // Staying off for 0.6 s restarts: the old activity is destroyed while the hard level
        // remains the active scene.
        Host.Run(0.6f);
        Assert.False(activity);
        Assert.Equal("05_Activity2Part1_Hard", Scenes.Active);
    }

    [Fact]
    public void J17_TheVariantRestartsOnABackgroundHitAndMovesOnASecondAfterTheHotspot()
    {
        Activity2Part3 activity = Paths<Activity2Part3>();
        Host.Run(5f);
        // This variant starts the mouse at (960, 810) and shows the second text.
        Assert.Equal(new Vector2(960f, 810f), (Vector2)Input.mousePosition);
        Assert.True(Scenes.Shown(activity, "secondText"));
        // One background hit, followed by entering the path on the next frame, does not restart
        // the exercise.
        activity.OnBackgroundEnter();
        Host.Frame();
        activity.OnRightPathEnter();
        Host.Run(1f);
        Assert.True(activity);

        activity.OnRightTrigger();
        Host.Run(2.1f);
        Assert.True(Scenes.Shown(activity, "fourthText"));
        Assert.True(Shown(activity, "LongLeftPath", 0));
        activity.PauseGame();
        // A hotspot hit while paused takes effect only on resume. There is no tick after 2 s of
        // pause; the tick and path stage 1 appear one frame after ResumeGame, and the success
        // scene loads between 0.9 and 1.1 s later.
        activity.OnOrangeHotspot();
        Host.Run(2f);
        Assert.False(Scenes.Shown(activity, "tickAnim"));
        activity.ResumeGame();
        Host.Frame();
        Assert.True(Scenes.Shown(activity, "tickAnim"));
        Assert.True(Shown(activity, "LongLeftPath", 1));
        Host.Run(0.9f);
        Assert.Equal("05_Activity2Part1_Hard", Scenes.Active);
        Host.Run(0.2f);
        Assert.Equal("08_Module2SuccessScene", Scenes.Active);

        activity = Paths<Activity2Part3>();
        Host.Run(5f);
        // Two background hits in a row restart the exercise within 0.6 s.
        activity.OnBackgroundEnter();
        activity.OnBackgroundEnter();
        Host.Run(0.6f);
        Assert.False(activity);
        Assert.Equal("05_Activity2Part1_Hard", Scenes.Active);
    }

    [Fact]
    public void J18_TheMedalThenTheSuccessScreenWhoseButtonsLoadTheirScenes()
    {
        // Each button is pressed in a fresh world with a locked cursor and paired with the scene
        // it must load.
        var buttons = new (System.Action<Module2SuccessScreen> press, string scene)[]
        {
            (s => s.Home(), "03_HomeScreen"), (s => s.Next(), "09_Activity3Part1"),
            (s => s.SuccessNext(), "09_Activity3Part1"), (s => s.Retry(), "05_Activity2Part1"),
        };
        foreach ((System.Action<Module2SuccessScreen> press, string scene) in buttons)
        {
            Host.NewWorld("08_Module2SuccessScene");
            Scenes.Persistent();
            Cursor.lockState = CursorLockMode.Locked;
            Module2SuccessScreen success = Scenes.Make<Module2SuccessScreen>();
            // The medal plays for 4 s with the cursor already free, then gives way to the success
            // screen.
            Host.Run(3.9f);
            Assert.True(Scenes.Shown(success, "medalAnim"));
            Assert.False(Scenes.Shown(success, "successScreen"));
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Host.Run(0.2f);
            Assert.False(Scenes.Shown(success, "medalAnim"));
            Assert.True(Scenes.Shown(success, "successScreen"));
            press(success);
            Host.Frame();
            Assert.Equal(scene, Scenes.Active);
        }
    }
}
