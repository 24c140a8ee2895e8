using EngineHost;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class PointerTests
{
    /// <summary>A world object's own script, as the scene would give it, counting what reaches it.</summary>
    public class WorldTarget : MonoBehaviour
    {
        public int mouseDowns;
        public int mouseUpsAsButton;
        public int mouseExits;
        public int clicks;

        private void OnMouseDown() => mouseDowns++;

        private void OnMouseExit() => mouseExits++;

        private void OnMouseUpAsButton() => mouseUpsAsButton++;

        public void Clicked() => clicks++;
    }

    [Fact]
    public void J35_ClickDwellOrKeyActivateOnceAndThePressedSpriteShowsWhileDown()
    {
        Host.NewWorld("03_HomeScreen");
        UniversalButton button = null;
        Host.Build(() => button = Host.Set(Scenes.Fill(Scenes.Ui("Button").AddComponent<UniversalButton>()), "activationKey", KeyCode.Return));
        int activations = 0;
        button.onActivated.AddListener(() => activations++);
        Image image = Scenes.Get<Image>(button, "buttonImage");
        Host.Frame();
        Assert.Equal("normalSprite", image.sprite.name);

        // Down and up swap the sprite but do not activate; only the click does.
        Host.Down(button.gameObject);
        Assert.Equal("pressedSprite", image.sprite.name);
        Host.Up(button.gameObject);
        Assert.Equal("normalSprite", image.sprite.name);
        Host.Click(button.gameObject);
        Assert.Equal(1, activations);

        // Hovering 0.9 s and then leaving cancels the dwell, so the later 1 s wait adds nothing.
        // An uninterrupted 1.05 s activates once, and staying on does not repeat it.
        Host.Enter(button.gameObject);
        Host.Run(0.9f);
        Host.Exit(button.gameObject);
        Host.Run(1f);
        Assert.Equal(1, activations);
        Host.Enter(button.gameObject);
        Host.Run(1.05f);
        Assert.Equal(2, activations);
        Host.Run(2f);
        Assert.Equal(2, activations);
        Host.Exit(button.gameObject);
        // A click during a fresh dwell and the dwell time that follows together count as one
        // activation.
        Host.Enter(button.gameObject);
        Host.Click(button.gameObject);
        Host.Run(1.05f);
        Assert.Equal(3, activations);

        // The activation key counts as well, with two frames for the key to be read.
        Host.Press(KeyCode.Return);
        Host.Frame(2);
        Assert.Equal(4, activations);
    }

    private static SelfDwellClicker Dweller(GameObject target)
    {
        SelfDwellClicker dweller = null;
        // The events are created here so the tests can attach listeners to them.
        Host.Build(() =>
        {
            dweller = target.AddComponent<SelfDwellClicker>();
            dweller.dwellTime = 1f;
            dweller.OnDwellBegin = new UnityEvent();
            dweller.OnDwellComplete = new UnityEvent();
            dweller.OnDwellCancelled = new UnityEvent();
        });
        return dweller;
    }

    [Fact]
    public void J36_DwellingOnAButtonClicksItOnceWithFeedbackAndACooldown()
    {
        Host.NewWorld("03_HomeScreen");
        GameObject go = Scenes.Ui("Button");
        Button button = go.AddComponent<Button>();
        SelfDwellClicker dweller = Dweller(go);
        int clicks = 0, begun = 0, completed = 0, cancelled = 0;
        button.onClick.AddListener(() => clicks++);
        dweller.OnDwellBegin.AddListener(() => begun++);
        dweller.OnDwellComplete.AddListener(() => completed++);
        dweller.OnDwellCancelled.AddListener(() => cancelled++);
        Image feedback = Scenes.Get<Image>(dweller, "feedbackImage");
        Host.Frame();
        Assert.False(feedback.gameObject.activeSelf);

        Host.Enter(go);
        // Halfway through the 1 s dwell the feedback is shown half filled. Leaving cancels it,
        // hides it and clicks nothing.
        Host.Run(0.5f);
        Assert.True(feedback.gameObject.activeSelf);
        Assert.Equal(0.5f, feedback.fillAmount, 1);
        Host.Exit(go);
        Assert.Equal(1, cancelled);
        Assert.False(feedback.gameObject.activeSelf);
        Assert.Equal(0, clicks);

        Host.Enter(go);
        Host.Run(1.05f);
        Assert.Equal(1, clicks);
        Assert.Equal(1f, feedback.fillAmount);
        Assert.Equal(1, completed);
        Host.Exit(go);
        // Re-entering straight after a click begins a dwell, but no click follows within 1.5 s.
        Host.Enter(go);
        Host.Run(1.5f);
        Assert.Equal(1, clicks);
        Assert.Equal(2, begun);

        // Hidden and shown again during a cooldown, it still dwells afterwards.
        Host.Exit(go);
        Host.Enter(go);
        Host.Run(1.05f);
        go.SetActive(false);
        go.SetActive(true);
        Host.Run(1.5f);
        Host.Enter(go);
        Host.Run(1.05f);
        Assert.Equal(3, clicks);
    }

    [Fact]
    public void J36_DwellFlipsAToggleCentresASliderAndClicksAWorldObjectsScripts()
    {
        Host.NewWorld("03_HomeScreen");
        GameObject toggleObject = Scenes.Ui("Toggle");
        Toggle toggle = toggleObject.AddComponent<Toggle>();
        Dweller(toggleObject);
        GameObject sliderObject = Scenes.Ui("Slider");
        Slider slider = sliderObject.AddComponent<Slider>();
        slider.maxValue = 10f;
        Dweller(sliderObject);
        var world = new GameObject("Crate");
        world.AddComponent<BoxCollider>();
        WorldTarget target = world.AddComponent<WorldTarget>();
        Dweller(world);
        Host.Frame();

        foreach (GameObject go in new[] { toggleObject, sliderObject, world }) Host.Enter(go);
        // One dwell flips the toggle and sets the slider to its middle, 10 / 2 = 5. The world
        // object gets a down and an up-as-button with no exit, plus one call to Clicked.
        Host.Run(1.05f);
        Assert.True(toggle.isOn);
        Assert.Equal(5f, slider.value);
        Assert.Equal(1, target.mouseDowns);
        Assert.Equal(1, target.mouseUpsAsButton);
        Assert.Equal(0, target.mouseExits);
        Assert.Equal(1, target.clicks);
    }

    [Fact]
    public void J37_HoverShowsEachButtonsSecondSpriteAndLeavingItsFirst()
    {
        Host.NewWorld("03_HomeScreen");
        ChangeSprite sprites = Scenes.Make<ChangeSprite>();
        foreach (string button in new[] { "Home", "Retry", "Video" })
        {
            Image image = Scenes.Get<Image>(sprites, button.ToLower() + "Button");
            // Methods are looked up by name, so each button needs On<Name>EnterButton and
            // On<Name>ExitButton.
            typeof(ChangeSprite).GetMethod("On" + button + "EnterButton").Invoke(sprites, null);
            Assert.Equal(button.ToLower() + "Button2", image.sprite.name);
            typeof(ChangeSprite).GetMethod("On" + button + "ExitButton").Invoke(sprites, null);
            Assert.Equal(button.ToLower() + "Button1", image.sprite.name);
        }
    }

    [Fact]
    public void J38_TheBoundarySpriteFollowsTheMouse()
    {
        Host.NewWorld("03_HomeScreen");
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(2f, 1f, -10f);
        var go = new GameObject("Boundary");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Boundary>();
        // The expected points imply a 1920 × 1080 screen and a half-height of 5 world units. The
        // top centre gives y = 1 + 5 = 6, and the left edge gives x = 2 − 5 × 16/9 ≈ −6.889.
        Host.MoveMouse(960f, 1080f);
        Host.Frame();
        Assert.Equal(2f, go.transform.position.x, 3);
        Assert.Equal(6f, go.transform.position.y, 3);
        Host.MoveMouse(0f, 540f);
        Host.Frame();
        Assert.Equal(2f - 5f * 16f / 9f, go.transform.position.x, 3);
        Assert.Equal(1f, go.transform.position.y, 3);
    }

    [Fact]
    public void J39_ExitButtonAndTheFinalScreenQuit()
    {
        Host.NewWorld("27_FinalScene");
        Scenes.Make<ExitButton>().ExitButtonPressed();
        Assert.True(Host.QuitRequested);

        Host.NewWorld("27_FinalScene");
        new GameObject("SaveText").AddComponent<SaveText>().userName = "Anu";
        Scenes.Make<DisplayName>().ExitScreen();
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void J40_PrintMsgLogsItsMessageOrTheDefault()
    {
        Host.NewWorld();
        DebugHelp help = Scenes.Make<DebugHelp>();
        help.PrintMsg("Hello");
        help.PrintMsg();
        Assert.Equal(new[] { "Hello", "Printed Default string" }, Host.Logs);
    }
}
