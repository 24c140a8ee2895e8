/*
 * Drives the Module 4 flow through EngineHost's simulated frames and clock: typing on the click
 * and dwell keyboards, recognising the target phrase by click and by dwell, the success screens,
 * and the typed name carried to the final scene. Scene<T> builds each component with an
 * AudioSource beside it for the sound checks. Tests move time on with Host.Run in steps that
 * straddle each timer, checking just before and just after it, e.g. 4.9 s then 0.2 s for a
 * five-second wait.
 */
using System;
using EngineHost;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class Module4Tests
{
    /// <summary>
    /// Starts a fresh world on the named scene with the persistent objects. The AudioSource is
    /// where the tests check sounds, and the single Host.Frame runs the component's first frame
    /// before any test calls it.
    /// </summary>
    private static T Scene<T>(string scene) where T : MonoBehaviour
    {
        Host.NewWorld(scene);
        Scenes.Persistent();
        T script = Scenes.Make<T>();
        script.gameObject.AddComponent<AudioSource>();
        Host.Frame();
        return script;
    }

    [Fact]
    public void J26_KeysTypeAndDeleteLettersWithTheKeySound()
    {
        // Both keyboard types are driven through reflection by the method names AddLetter and
        // DeleteLetter, so renaming either method breaks this test.
        var keyboards = new Func<MonoBehaviour>[] { () => Scene<GameManagerTextClick>("19_ClickKeyboard"), () => Scene<GameManagerDwellClick>("20_DwellKeyboard") };
        foreach (Func<MonoBehaviour> make in keyboards)
        {
            MonoBehaviour keyboard = make();
            TextMeshProUGUI text = Scenes.Get<TextMeshProUGUI>(keyboard, "textBox");
            AudioSource sound = keyboard.GetComponent<AudioSource>();
            keyboard.GetType().GetMethod("DeleteLetter").Invoke(keyboard, null);
            Assert.Equal("", text.text);
            Assert.False(sound.isPlaying);
            Assert.True(Scenes.Shown(keyboard, "dummyText"));

            // Typing "H" then "i" gives "Hi", hides the placeholder and plays the key sound; one
            // delete then takes off only the last letter, leaving "H".
            foreach (string letter in new[] { "H", "i" }) keyboard.GetType().GetMethod("AddLetter").Invoke(keyboard, new object[] { letter });
            Assert.Equal("Hi", text.text);
            Assert.False(Scenes.Shown(keyboard, "dummyText"));
            Assert.True(sound.isPlaying);
            keyboard.GetType().GetMethod("DeleteLetter").Invoke(keyboard, null);
            Assert.Equal("H", text.text);
        }
    }

    [Fact]
    public void J27_SayingThePhraseShowsTheTickAndLoadsTheSuccessScene()
    {
        SpeechToTextAzure speech = Scene<SpeechToTextAzure>("19_ClickKeyboard");
        Button mic = Scenes.Get<Button>(speech, "startRecoButton");
        mic.onClick.AddListener(speech.ButtonClick);
        Host.Run(4.9f);
        Assert.False(Scenes.Shown(speech, "startActivity"));
        Host.Run(0.2f);
        Assert.True(Scenes.Shown(speech, "startActivity"));
        Assert.False(Scenes.Shown(speech, "startText"));

        // The heard sentence is shown in upper case without its full stop. A match shows the tick,
        // plays victorySound and loads the click success scene between 4.9 s and 5.1 s later.
        Host.Say("I feel independent.");
        Host.Click(mic.gameObject);
        Host.Frame();
        Assert.Equal("I FEEL INDEPENDENT", Scenes.Get<TMP_Text>(speech, "outputText").text);
        Assert.True(Scenes.Shown(speech, "tickAnim"));
        Assert.True(speech.victorySound.isPlaying);
        Host.Run(4.9f);
        Assert.Equal("19_ClickKeyboard", Scenes.Active);
        Host.Run(0.2f);
        Assert.Equal("23_Module4SuccessSceneClick", Scenes.Active);
    }

    [Fact]
    public void J27_OtherWordsShowTheMismatchForAWhileAndSilenceShowsNoMatch()
    {
        SpeechToTextAzure speech = Scene<SpeechToTextAzure>("19_ClickKeyboard");
        TMP_Text output = Scenes.Get<TMP_Text>(speech, "outputText");
        // A different sentence is still shown as heard, but it is flagged with textNotMatch,
        // wrongAnim and mistakeSound, and the tick stays hidden.
        Host.Say("I feel dependent.");
        speech.ButtonClick();
        Host.Frame();
        Assert.Equal("I FEEL DEPENDENT", output.text);
        Assert.True(Scenes.Shown(speech, "textNotMatch"));
        Assert.True(Scenes.Shown(speech, "wrongAnim"));
        Assert.True(speech.mistakeSound.isPlaying);
        Assert.False(Scenes.Shown(speech, "tickAnim"));
        // By 4.05 s the heard text is cleared and muteButton is shown, while wrongAnim lasts until
        // about 5 s.
        Host.Run(4.05f);
        Assert.Equal("", output.text);
        Assert.True(Scenes.Shown(speech, "muteButton"));
        Assert.True(Scenes.Shown(speech, "wrongAnim"));
        Host.Run(1f);
        Assert.False(Scenes.Shown(speech, "wrongAnim"));
        Assert.False(Scenes.Shown(speech, "textNotMatch"));

        // Nothing was queued with Host.Say this time, so the recogniser hears nothing and the
        // NOMATCH message is shown.
        speech.ButtonClick();
        Host.Frame();
        Assert.Equal("NOMATCH: Speech could not be recognized.", output.text);
        // Back reloads the keyboard scene and this component goes with the old scene, so the Unity
        // null check on speech is false.
        speech.Back();
        Host.Frame();
        Assert.Equal("19_ClickKeyboard", Scenes.Active);
        Assert.False(speech);
    }

    [Fact]
    public void J28_DwellingOnTheMicRecognisesAndAMatchTurnsTheSkipTriggerOffAndMovesOn()
    {
        SpeechToTextDwell speech = Scene<SpeechToTextDwell>("20_DwellKeyboard");
        GameObject mic = Scenes.Get<Button>(speech, "startRecoButton").gameObject;
        GameObject skip = Scenes.Get<GameObject>(speech, "skipButton");
        Scenes.On(mic, EventTriggerType.PointerEnter, speech.OnMicEnter);
        Scenes.On(mic, EventTriggerType.PointerExit, speech.OnMicExit);
        Scenes.On(skip, EventTriggerType.PointerEnter, speech.OnSkipEnter);
        Scenes.On(skip, EventTriggerType.PointerExit, speech.OnSkipExit);
        Host.Run(5.1f);

        Host.Say("I feel independent.");
        // Leaving after 0.9 s, short of the dwell time, hides hoverEffect and takes no phrase.
        Host.Enter(mic);
        Assert.True(Scenes.Shown(speech, "hoverEffect"));
        Host.Run(0.9f);
        Host.Exit(mic);
        Host.Run(1f);
        Assert.False(Scenes.Shown(speech, "tickAnim"));
        Assert.False(Scenes.Shown(speech, "hoverEffect"));

        // An unbroken 1.05 s dwell recognises the phrase. It also disables the skip button's
        // EventTrigger for the 5 s before the dwell success scene loads.
        Host.Enter(mic);
        Host.Run(1.05f);
        Assert.True(Scenes.Shown(speech, "tickAnim"));
        Assert.False(skip.GetComponent<EventTrigger>().enabled);
        Host.Run(5f);
        Assert.Equal("24_Module4SuccessSceneDwell", Scenes.Active);

        speech = Scene<SpeechToTextDwell>("20_DwellKeyboard");
        speech.OnSkipEnter();
        Host.Run(1.05f);
        Assert.Equal("24_Module4SuccessSceneDwell", Scenes.Active);
    }

    [Fact]
    public void J29_SuccessThenSpaceRecordsTheFinalFlagAndLoadsTheNameScene()
    {
        var screens = new (Func<MonoBehaviour> make, string scene, string named)[]
        {
            (() => Scene<Module4SuccessScene>("23_Module4SuccessSceneClick"), "23_Module4SuccessSceneClick", "21_ClickTypeNameScene"),
            (() => Scene<Module4SuccessSceneDwell>("24_Module4SuccessSceneDwell"), "24_Module4SuccessSceneDwell", "22_DwellTypeNameScene"),
        };
        foreach ((Func<MonoBehaviour> make, string scene, string named) in screens)
        {
            MonoBehaviour success = make();
            // At 4.1 s the scene is unchanged, medalAnim is hidden and successScreen is shown.
            // Space then loads the matching name scene within two frames.
            Host.Run(4.1f);
            Assert.Equal(scene, Scenes.Active);
            Assert.False(Scenes.Shown(success, "medalAnim"));
            Assert.True(Scenes.Shown(success, "successScreen"));
            Host.Press(KeyCode.Space);
            Host.Frame(2);
            Assert.Equal(named, Scenes.Active);

            // With the final flag recorded, the success scene's Start sends the learner to the final scene.
            Scenes.Make<Module4SuccessScene>();
            Host.Frame(2);
            Assert.Equal("27_FinalScene", Scenes.Active);
        }

        Scene<Module4SuccessScene>("23_Module4SuccessSceneClick").Retry();
        Host.Frame();
        Assert.Equal("17_Activity4Part1", Scenes.Active);
        Scene<Module4SuccessSceneDwell>("24_Module4SuccessSceneDwell").Home();
        Host.Frame();
        Assert.Equal("03_HomeScreen", Scenes.Active);
    }

    [Fact]
    public void J30_TheTypedNameIsKeptAcrossScenesAndShownOnTheFinalScreen()
    {
        Host.NewWorld("21_ClickTypeNameScene");
        Scenes.Persistent();
        SaveText save = null;
        GameManagerTextClick keyboard = null;
        Host.Build(() =>
        {
            keyboard = Scenes.Fill(new GameObject("Keyboard").AddComponent<GameManagerTextClick>());
            keyboard.gameObject.AddComponent<AudioSource>();
            save = new GameObject("SaveText").AddComponent<SaveText>();
            // username is the keyboard's own textBox, so the letters typed below are the name that
            // is submitted.
            save.username = Scenes.Get<TextMeshProUGUI>(keyboard, "textBox");
        });
        Host.Frame();
        foreach (string letter in new[] { "A", "n", "u" }) keyboard.AddLetter(letter);
        // Submitting is dwell-based like the mic: leaving after 0.9 s does nothing, and a fresh
        // 1.05 s dwell loads the final scene.
        save.OnSubmitEnterSetName();
        Host.Run(0.9f);
        save.OnSubmitExitSetName();
        Host.Run(1f);
        Assert.Equal("21_ClickTypeNameScene", Scenes.Active);
        save.OnSubmitEnterSetName();
        Host.Run(1.05f);
        Assert.Equal("27_FinalScene", Scenes.Active);

        // A second SaveText is destroyed within a frame, while the first lives on after the scene
        // change. DisplayName then shows the "Anu" typed earlier.
        SaveText second = Scenes.Make<SaveText>();
        Host.Frame();
        Assert.False(second);
        Assert.True(save);
        TextMeshProUGUI shown = Scenes.Make<DisplayName>().userName;
        Assert.Equal("Anu", shown.text);
        UnityEngine.Object.FindObjectOfType<DisplayName>().HomeScreen();
        Host.Frame();
        Assert.Equal("03_HomeScreen", Scenes.Active);
    }
}
