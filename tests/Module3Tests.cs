/*
 * Tests module 3 and the click-or-dwell screens that lead into module 4. It covers the choosers,
 * the title scenes, the colour-circle and pop-circle games, the success screens, and the
 * ClickDwellCondition singleton that routes by its flags. Scene makes one script in a fresh world,
 * passing Scenes.Make an arrays count of 8 unless told otherwise. It also adds an AudioSource to
 * the script's object and runs a frame. Handlers are called by name through Call, and LoadedAfter
 * reads the log to see every scene loaded since a point, not just the last one.
 */
using System;
using System.Linq;
using EngineHost;
using TMPro;
using UnityEngine;
using Xunit;

public class Module3Tests
{
    private static GameObject[] All(object script, string field) => Scenes.Get<GameObject[]>(script, field);

    /// <summary>
    /// Type.EmptyTypes picks the parameterless overload. Methods such as OnSwitchButton and
    /// OnDwellButtonEnter also take a scene name, and GetMethod with only a name would throw
    /// AmbiguousMatchException for them.
    /// </summary>
    private static void Call(object script, string method) => script.GetType().GetMethod(method, Type.EmptyTypes).Invoke(script, null);

    private static T Scene<T>(string scene, int arrays = 8) where T : MonoBehaviour
    {
        Host.NewWorld(scene);
        Scenes.Persistent();
        T script = Scenes.Make<T>(arrays: arrays);
        script.gameObject.AddComponent<AudioSource>();
        Host.Frame();
        return script;
    }

    /// <summary>
    /// Skips the first logIndex lines and keeps the third space-separated word of each "Scene
    /// loaded: " line. For example, "Scene loaded: 19_ClickKeyboard" gives "19_ClickKeyboard", so a
    /// name containing a space would come back cut short.
    /// </summary>
    private static string[] LoadedAfter(int logIndex) =>
        Host.Logs.Skip(logIndex).Where(line => line.StartsWith("Scene loaded: ")).Select(line => line.Split(' ')[2]).ToArray();

    [Fact]
    public void J19_ClickAtOnceOrDwellASecondLoadsTheChosenActivity()
    {
        // A hold of 0 is a click, which loads at once; 1.1 s is a dwell just past one second.
        var choices = new (Func<MonoBehaviour> chooser, string method, float hold, string scene)[]
        {
            (() => Scene<SwitchActivity1>("09_Activity3Part1"), "OnSwitchButton", 0f, "11_Activity3Switch1"),
            (() => Scene<SwitchActivity1>("09_Activity3Part1"), "OnDwellButtonEnter", 1.1f, "13_Activity3Dwell1"),
            (() => Scene<DwellorClick>("17_Activity4Part1"), "OnSwitchButton", 0f, "19_ClickKeyboard"),
            (() => Scene<DwellorClick>("17_Activity4Part1"), "OnDwellButtonEnter", 1.1f, "20_DwellKeyboard"),
        };
        foreach ((Func<MonoBehaviour> chooser, string method, float hold, string scene) in choices)
        {
            MonoBehaviour choice = chooser();
            string start = Scenes.Active;
            if (hold > 0f)
            {
                // A dwell left at 0.9 s clears the hover animation flag and loads nothing, even a
                // second later.
                Call(choice, method);
                Host.Run(0.9f);
                Call(choice, "OnDwellButtonExit");
                Assert.False(Scenes.Get<Animator>(choice, "buttonAim").GetBool("isHovered"));
                Host.Run(1f);
                Assert.Equal(start, Scenes.Active);
            }
            // The click loads within a frame; the dwell loads after its 1.1 s.
            Call(choice, method);
            Host.Run(hold);
            Host.Frame();
            Assert.Equal(scene, Scenes.Active);
        }
    }

    [Fact]
    public void J19_NamedChoicesLoadTheirSceneAndTheConditionRoutesByItsFlags()
    {
        // The overloads that take a scene name load that scene instead of the fixed one.
        Scene<SwitchActivity1>("09_Activity3Part1").OnSwitchButton("17_Activity4Part1");
        Host.Frame();
        Assert.Equal("17_Activity4Part1", Scenes.Active);
        Scene<DwellorClick>("17_Activity4Part1").OnDwellButtonEnter("21_ClickTypeNameScene");
        Host.Run(1.1f);
        Assert.Equal("21_ClickTypeNameScene", Scenes.Active);

        // With no module chosen the character count decides; the full and final flags gate the rest.
        var routes = new (Action<ClickDwellCondition> set, Action<ClickDwellCondition> route, string scene)[]
        {
            (c => c.TwoTrue(), c => c.ClickDwell(), "10_Activity3Part2"),
            (c => c.ThreeTrue(), c => c.ClickDwell(), "18_Activity4Part2"),
            (c => c.FullClick(), c => c.SwitchMod2(), "11_Activity3Switch1"),
            (c => c.FullClick(), c => c.SwitchMod3(), "19_ClickKeyboard"),
            (c => c.FullDwell(), c => c.DwellMod2(), "13_Activity3Dwell1"),
            (c => c.FullDwell(), c => c.DwellMod3(), "20_DwellKeyboard"),
            (c => c.ShowFinalScreenClick(), c => c.FinalScreen(), "27_FinalScene"),
        };
        foreach ((Action<ClickDwellCondition> set, Action<ClickDwellCondition> route, string scene) in routes)
        {
            Host.NewWorld("03_HomeScreen");
            Scenes.Persistent();
            ClickDwellCondition condition = ClickDwellCondition.Instance;
            // Each route is first called before its flag is set, together with SwitchMod2 and
            // DwellMod3, and none of them may leave the home screen.
            route(condition);
            condition.SwitchMod2();
            condition.DwellMod3();
            Host.Frame();
            Assert.Equal("03_HomeScreen", Scenes.Active);
            set(condition);
            // Once its flag is set, the same route loads its scene.
            route(condition);
            Host.Frame();
            Assert.Equal(scene, Scenes.Active);
        }
    }

    [Fact]
    public void J20_TitleScenesShowTheVideoThenRecordTheCharacterChoiceAndLoad()
    {
        var titles = new (Func<MonoBehaviour> title, string route)[]
        {
            (() => Scene<ClickingTitleScene>("09_Activity3Part1"), "10_Activity3Part2"),
            (() => Scene<TypingTitleScene>("17_Activity4Part1"), "18_Activity4Part2"),
        };
        foreach ((Func<MonoBehaviour> make, string route) in titles)
        {
            MonoBehaviour title = make();
            // Hidden first so that its appearance at 3 s can be seen; the title page stays up
            // through 2.9 s.
            Scenes.Get<GameObject>(title, "videoscreen").SetActive(false);
            Host.Run(2.9f);
            Assert.True(Scenes.Shown(title, "titlepage"));
            Host.Run(0.2f);
            Assert.False(Scenes.Shown(title, "titlepage"));
            Assert.True(Scenes.Shown(title, "videoscreen"));
            // SkipBtn hides the press-any button and records the choice. ClickDwell then loads the
            // scene that TwoTrue routes to for the clicking title and the one ThreeTrue routes to
            // for the typing title, as in the routes table above.
            Call(title, "SkipBtn");
            Assert.False(Scenes.Shown(title, "pressAnyBtn"));
            ClickDwellCondition.Instance.ClickDwell();
            Host.Frame();
            Assert.Equal(route, Scenes.Active);
        }

        // SkipBtnSceneName loads the scene it is given; GoToNextScene on the typing title loads
        // 18_Activity4Part2.
        Scene<ClickingTitleScene>("09_Activity3Part1").SkipBtnSceneName("11_Activity3Switch1");
        Host.Frame();
        Assert.Equal("11_Activity3Switch1", Scenes.Active);
        Scene<TypingTitleScene>("17_Activity4Part1").GoToNextScene();
        Host.Frame();
        Assert.Equal("18_Activity4Part2", Scenes.Active);
    }

    [Fact]
    public void J21_ClickingAllEightCirclesColoursThemThenTickSoundEndTextAndNextScene()
    {
        ClickChangeColour colours = Scene<ClickChangeColour>("11_Activity3Switch1");
        Assert.False(colours.audioData.isPlaying);
        // The first circle starts audioData.
        colours.ShowColour1();
        Assert.True(colours.audioData.isPlaying);
        // Circles 2 to 7 bring no tick and no correct sound, even 3 s later.
        for (int i = 2; i <= 7; i++) Call(colours, "ShowColour" + i);
        Host.Run(3f);
        Assert.False(Scenes.Shown(colours, "tickAnim"));
        Assert.False(colours.correctAudio.isPlaying);

        // The eighth circle completes the set. Every circle is coloured and the tick shows within
        // a frame, and the correct sound starts between 0.9 and 1.1 s. The end text replaces the
        // activity and the tick by 2.6 s, and 12_Activity3Switch2 loads between 5.5 and 5.7 s.
        colours.ShowColour8();
        Host.Frame();
        Assert.All(All(colours, "colouredCircles"), c => Assert.True(c.activeSelf));
        Assert.True(Scenes.Shown(colours, "tickAnim"));
        Host.Run(0.9f);
        Assert.False(colours.correctAudio.isPlaying);
        Host.Run(0.2f);
        Assert.True(colours.correctAudio.isPlaying);
        Host.Run(1.5f);
        Assert.True(Scenes.Shown(colours, "endtext"));
        Assert.False(Scenes.Shown(colours, "activity1"));
        Assert.False(Scenes.Shown(colours, "tickAnim"));
        Host.Run(2.9f);
        Assert.Equal("11_Activity3Switch1", Scenes.Active);
        Host.Run(0.2f);
        Assert.Equal("12_Activity3Switch2", Scenes.Active);
    }

    [Fact]
    public void J22_DwellingASecondOnEachCircleColoursItAndLeavingEarlyDoesNot()
    {
        DwellChangeColour colours = Scene<DwellChangeColour>("13_Activity3Dwell1");
        GameObject[] coloured = All(colours, "colouredCircles");
        GameObject[] hover = All(colours, "hoverEffect");
        // Entering shows the circle's hover effect. Leaving at 0.9 s, through both the shared and
        // the numbered exit, colours nothing and hides the effect.
        colours.DwellToChangeColourEnter1();
        Assert.True(hover[0].activeSelf);
        Host.Run(0.9f);
        colours.DwellToChangeColourExit();
        colours.DwellToChangeColourExit1();
        Host.Run(1f);
        Assert.False(coloured[0].activeSelf);
        Assert.False(hover[0].activeSelf);

        for (int i = 1; i <= 8; i++)
        {
            // Each circle held for 1.05 s is coloured, then left through both exits, as a pointer
            // would leave it.
            Call(colours, "DwellToChangeColourEnter" + i);
            Host.Run(1.05f);
            Assert.True(coloured[i - 1].activeSelf);
            colours.DwellToChangeColourExit();
            Call(colours, "DwellToChangeColourExit" + i);
        }
        // After the eighth circle the tick shows within a frame, the end text by 2.5 s and the
        // next scene by 5.6 s.
        Host.Frame();
        Assert.True(Scenes.Shown(colours, "tickAnim"));
        Host.Run(2.5f);
        Assert.True(Scenes.Shown(colours, "endtext"));
        Host.Run(3.1f);
        Assert.Equal("14_Activity3Dwell2", Scenes.Active);
    }

    /// <summary>Pops the circles as they appear (purple, then one every 5 s), the first `pops` of them.</summary>
    private static void Pop(MonoBehaviour game, int pops, Action<int, string> pop)
    {
        // The circles appear in this order; order and array index differ only at the start, where
        // purple is element 1 and orange element 0.
        string[] order = { "Purple", "Orange", "Green", "LightBlue", "Yellow", "DarkBlue", "Red" };
        int[] index = { 1, 0, 2, 3, 4, 5, 6 };
        // The first circle is up by 3.05 s and each next one 5 s later; the loop checks that each
        // is up before popping it.
        Host.Run(3.05f);
        for (int i = 0; i < order.Length; i++)
        {
            Assert.True(All(game, "bigCircles")[index[i]].activeSelf, order[i]);
            if (i < pops) pop(index[i], order[i]);
            Host.Run(5f);
        }
    }

    [Fact]
    public void J23_ClickedCirclesScoreAndSixPassToTheSuccessScene()
    {
        ClickPopCircle game = Scene<ClickPopCircle>("12_Activity3Switch2", arrays: 7);
        TextMeshProUGUI score = Scenes.Get<TextMeshProUGUI>(game, "scoreText");
        int popped = 0;
        Pop(game, 6, (index, colour) =>
        {
            // The time text reads 34 at the first pop and 5 less at each pop after it: 34, 29, 24,
            // 19, 14, 9.
            Assert.Equal((34 - 5 * popped++).ToString(), Scenes.Get<TextMeshProUGUI>(game, "time").text);
            Call(game, colour + "CircleClicked");
            Host.Frame();
            Assert.False(All(game, "bigCircles")[index].activeSelf);
        });
        // After all seven 5 s slots, 38.05 s in, six pops give a score of 6, the time reads 0 and
        // the pass screen shows the score; 5 s later the success scene loads.
        Assert.Equal("6", score.text);
        Assert.Equal("0", Scenes.Get<TextMeshProUGUI>(game, "time").text);
        Assert.True(Scenes.Shown(game, "passScreen"));
        Assert.Equal("6", Scenes.Get<TextMeshProUGUI>(game, "passScoreText").text);
        Host.Run(5f);
        Assert.Equal("15_Module3SuccessSceneSwitch", Scenes.Active);

        // Five pops fail: the fail screen shows, and 5 s later the old game is destroyed while the
        // same scene stays active, a restart.
        game = Scene<ClickPopCircle>("12_Activity3Switch2", arrays: 7);
        Pop(game, 5, (index, colour) => Call(game, colour + "CircleClicked"));
        Assert.True(Scenes.Shown(game, "failScreen"));
        Assert.False(Scenes.Shown(game, "passScreen"));
        Host.Run(5f);
        Assert.Equal("12_Activity3Switch2", Scenes.Active);
        Assert.False(game);
    }

    [Fact]
    public void J24_DwelledCirclesScoreWithAShrinkingRingAndSixPassToTheDwellSuccessScene()
    {
        DwellPopCircle game = Scene<DwellPopCircle>("14_Activity3Dwell2", arrays: 7);
        GameObject[] rings = All(game, "hoverEffect");
        Host.Run(3.05f);
        // The ring around a dwelled circle shrinks: at 0.5 s it shows at scale 0.6, compared to
        // one decimal.
        game.PurpleCircleEnter();
        Host.Run(0.5f);
        Assert.True(rings[1].activeSelf);
        Assert.Equal(0.6f, rings[1].transform.localScale.x, 1);
        // Leaving at 0.5 s scores nothing and keeps the circle up.
        game.ColouredCircleExit();
        game.PurpleCircleExit();
        Host.Run(1f);
        Assert.Equal("0", Scenes.Get<TextMeshProUGUI>(game, "scoreText").text);
        Assert.True(All(game, "bigCircles")[1].activeSelf);

        game = Scene<DwellPopCircle>("14_Activity3Dwell2", arrays: 7);
        Pop(game, 6, (index, colour) =>
        {
            // 1.05 s on a circle pops it; both exits are then called, as a pointer leaving would.
            Call(game, colour + "CircleEnter");
            Host.Run(1.05f);
            Assert.False(All(game, "bigCircles")[index].activeSelf);
            Call(game, "ColouredCircleExit");
            Call(game, colour + "CircleExit");
        });
        Assert.Equal("6", Scenes.Get<TextMeshProUGUI>(game, "passScoreText").text);
        Host.Run(5f);
        Assert.Equal("16_Module3SuccessSceneDwell", Scenes.Active);

        // Back returns to the dwell colouring scene.
        Scene<DwellPopCircle>("14_Activity3Dwell2", arrays: 7).Back();
        Host.Frame();
        Assert.Equal("13_Activity3Dwell1", Scenes.Active);
    }

    [Fact]
    public void J25_SuccessThenSpaceMovesTheModeToStageThreeAndLoadsModuleFour()
    {
        var screens = new (Func<MonoBehaviour> make, Action<ClickDwellCondition> chose, string keyboard)[]
        {
            (() => Scene<Module3SuccessScreen>("15_Module3SuccessSceneSwitch"), c => c.SetClick2True(), "19_ClickKeyboard"),
            (() => Scene<Module3SuccessScreenDwell>("16_Module3SuccessSceneDwell"), c => c.SetDwell2True(), "20_DwellKeyboard"),
        };
        foreach ((Func<MonoBehaviour> make, Action<ClickDwellCondition> chose, string keyboard) in screens)
        {
            MonoBehaviour success = make();
            // Module2Set and then the click or dwell flag set up ClickDwellCondition before any
            // key is pressed.
            ClickDwellCondition.Instance.Module2Set();
            chose(ClickDwellCondition.Instance);
            Host.Run(2f);
            // Space during the 4 s medal does nothing. By 4.1 s the success screen shows, and
            // Space then loads 17_Activity4Part1.
            Host.Press(KeyCode.Space);
            Host.Frame(2);
            Assert.NotEqual("17_Activity4Part1", Scenes.Active);
            Assert.True(Scenes.Shown(success, "medalAnim"));
            Host.Run(2.1f);
            Assert.True(Scenes.Shown(success, "successScreen"));
            Host.Press(KeyCode.Space);
            Host.Frame(2);
            Assert.Equal("17_Activity4Part1", Scenes.Active);

            // The next ClickDwell loads exactly one scene, the keyboard scene for the chosen mode,
            // so the routing has moved on to module 4.
            int logged = Host.Logs.Count;
            ClickDwellCondition.Instance.ClickDwell();
            Host.Frame();
            Assert.Equal(new[] { keyboard }, LoadedAfter(logged));
        }

        // Retry goes back to the start of module 3, and Home goes to the home screen.
        Scene<Module3SuccessScreen>("15_Module3SuccessSceneSwitch").Retry();
        Host.Frame();
        Assert.Equal("09_Activity3Part1", Scenes.Active);
        Scene<Module3SuccessScreenDwell>("16_Module3SuccessSceneDwell").Home();
        Host.Frame();
        Assert.Equal("03_HomeScreen", Scenes.Active);
    }
}
