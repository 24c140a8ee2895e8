using System.Linq;
using EngineHost;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class VideoLanguageTests
{
    /// <summary>
    /// First throws if the code is not among the available locales.
    /// </summary>
    private static void Locale(string code) => LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales.First(l => l.Identifier.Code == code);

    private static VideoNew Player(string scene)
    {
        Host.NewWorld(scene);
        Scenes.Persistent();
        VideoNew video = null;
        Host.Build(() =>
        {
            video = Scenes.Fill(new GameObject("Video").AddComponent<VideoNew>());
            video.localizedVideoClip = new LocalizedVideoClip();
            // playBtn gets an Image so its play and pause sprites can be checked.
            Scenes.Get<Button>(video, "playBtn").gameObject.AddComponent<Image>();
            video.ClickingTitleScene = Scenes.Fill(new GameObject("Title").AddComponent<ClickingTitleScene>());
        });
        Host.Frame(2);
        return video;
    }

    [Fact]
    public void J31_TheLocalizedClipPlaysWithItsBarTimesSeekingAndVolume()
    {
        VideoNew video = Player("09_Activity3Part1");
        VideoPlayer player = video.videoPlayer;
        Image play = Scenes.Get<Button>(video, "playBtn").image;
        Button main = Scenes.Get<Button>(video, "mainPlayBtn");
        // The clip comes from the key and the English locale. Its 120 s sets the bar maximum and
        // shows as 2:00.
        Assert.Equal("Mod1_en", player.clip.name);
        Assert.Equal(120f, video.progressBar.maxValue);
        Assert.Equal("2:00", video.totalTimeText.text);

        Host.Click(main.gameObject);
        Assert.False(Scenes.Shown(video, "PlayBG"));
        Assert.False(main.gameObject.activeSelf);
        Assert.Equal("pauseImage", play.sprite.name);
        Host.Run(2.05f);
        Assert.Equal("0:02", video.currentTimeText.text);
        Assert.Equal(2f, video.progressBar.value, 1);
        Host.Click(play.gameObject);
        Assert.False(player.isPlaying);
        Assert.Equal("playImage", play.sprite.name);

        // Setting the bar seeks the player, and 61 s reads 1:01. The bar following playback
        // afterwards must not log a second seek.
        video.progressBar.value = 61f;
        Assert.Equal(61.0, player.time, 3);
        Assert.Equal("1:01", video.currentTimeText.text);
        video.playPause();
        Host.Run(1f);
        Assert.True(player.isPlaying);
        Assert.Equal(62f, video.progressBar.value, 1);
        Assert.Single(Host.Logs, line => line.StartsWith("[VideoNew] Seeking"));

        video.volumeSlider.value = 0.3f;
        Assert.Equal(0.3f, player.GetDirectAudioVolume(0));

        // Half a second from the end, one more second stops playback, rewinds to 0 and brings back
        // PlayBG and the main play button.
        video.progressBar.value = 119.5f;
        Host.Run(1f);
        Assert.False(player.isPlaying);
        Assert.Equal(0.0, player.time);
        Assert.True(Scenes.Shown(video, "PlayBG"));
        Assert.True(main.gameObject.activeSelf);
        Assert.Equal("playImage", play.sprite.name);
    }

    [Fact]
    public void J31_TheKeyAndTheLocaleChooseTheClipAndSkipReachesTheScenesActivity()
    {
        VideoNew video = Player("09_Activity3Part1");
        video.ChangeVideoKey("");
        Assert.Contains("Error: [VideoNew] Cannot change to empty video key", Host.Logs);
        video.ChangeVideoKey("Mod2_2");
        Assert.Equal("Mod2_2_en", video.videoPlayer.clip.name);
        Assert.Equal("1:15", video.totalTimeText.text);
        // Switching the locale alone reloads the clip for the current key.
        Locale("ta");
        Assert.Equal("Mod2_2_ta", video.videoPlayer.clip.name);

        GameObject press = Scenes.Get<GameObject>(video.ClickingTitleScene, "pressAnyBtn");
        press.SetActive(false);
        video.EnableSkipBtn();
        Assert.True(press.activeSelf);

        // A scene without a skip handler only warns.
        video = Player("03_HomeScreen");
        video.EnableSkipBtn();
        Assert.Contains("Warning: [VideoNew] No handler found for enabling skip button in scene: 03_HomeScreen", Host.Logs);
    }

    [Fact]
    public void J32_ControllerAndBarPlaySeekAndHandBackThreeSecondsAfterTheEnd()
    {
        Host.NewWorld("17_Activity4Part1");
        Scenes.Persistent();
        VideoPlayerController controller = null;
        VideoProgressBar bar = null;
        TypingTitleScene title = null;
        Host.Build(() =>
        {
            controller = Scenes.Video();
            VideoPlayer player = controller.videoPlayer;
            title = controller.TypingTitleScene = Scenes.Fill(new GameObject("Title").AddComponent<TypingTitleScene>());
            GameObject barObject = Scenes.Ui("Bar");
            barObject.AddComponent<Image>();
            bar = Host.Set(barObject.AddComponent<VideoProgressBar>(), "videoPlayer", player);
            bar.VideoPlayerController = controller;
            bar.TypingTitleScene = title;
        });
        var rect = (RectTransform)bar.transform;
        rect.position = new Vector3(100f, 50f, 0f);
        rect.sizeDelta = new Vector2(400f, 20f);
        VideoPlayer video = controller.videoPlayer;
        GameObject main = Scenes.Get<Button>(controller, "mainPlayBtn").gameObject;
        GameObject press = Scenes.Get<GameObject>(title, "pressAnyBtn");
        Image play = Scenes.Get<Button>(controller, "playBtn").image;
        Host.Frame();
        press.SetActive(false);

        Host.Click(main);
        Assert.False(main.activeSelf);
        Assert.True(video.isPlaying);
        // The press-any prompt shows after about 3 s of play. At 3.1 s a fill of 0.31 implies a 10
        // s clip.
        Host.Run(2.9f);
        Assert.False(press.activeSelf);
        Host.Run(0.2f);
        Assert.True(press.activeSelf);
        Assert.Equal(0.31f, bar.GetComponent<Image>().fillAmount, 2);
        controller.playPause();
        Assert.False(video.isPlaying);
        Assert.Equal("playImage", play.sprite.name);

        // The centred bar spans -100..300 on the screen.
        Host.MoveMouse(200f, 50f);
        // The mouse at 200 is (200 + 100) / 400 = 0.75 of the bar, frame 225, so the clip has 300
        // frames. Dragging to 280 gives 380 / 400 = 0.95, frame 285.
        Host.Down(bar.gameObject);
        Assert.Equal(225, video.frame);
        Host.Drag(bar.gameObject, 280f, 50f);
        Assert.Equal(285, video.frame);

        press.SetActive(false);
        controller.playPause();
        Assert.Equal("pauseImage", play.sprite.name);
        // From 285 the last 15 frames take 0.5 s at 30 per second, so 0.6 s reaches the end, which
        // rewinds to 0. The main button and prompt return 3 s after the end: not at 2.7 s, but by
        // 3.1 s.
        Host.Run(0.6f);
        Assert.False(video.isPlaying);
        Assert.Equal("playImage", play.sprite.name);
        Assert.Equal(0.0, video.time);
        Host.Run(2.6f);
        Assert.False(main.activeSelf);
        Host.Run(0.4f);
        Assert.True(main.activeSelf);
        Assert.True(press.activeSelf);

        // Started again before the 3 s are up, the video keeps control.
        video.frame = 290;
        controller.PlayBtn();
        Host.Run(1f);
        // The end left the time at 0, so this PlayBtn plays from the start, and the clip is still
        // running 2.6 s later.
        controller.PlayBtn();
        Host.Run(2.6f);
        Assert.True(video.isPlaying);
        Assert.False(main.activeSelf);
    }

    [Fact]
    public void J33_HoverShowsOneBoundaryAndAVideoOpensAndClosesFromTheBackground()
    {
        Host.NewWorld("02_InstructionVideoScene");
        Scenes.Persistent();
        InstructionVideos2 videos = Scenes.Make<InstructionVideos2>();
        string[] buttons = { "button1", "button2", "button3", "button4", "nextBtn" };
        foreach (string button in buttons) Scenes.Get<GameObject>(videos, button).AddComponent<Button>();
        Animator animator = Scenes.Get<GameObject>(videos, "video2").AddComponent<Animator>();
        Host.Frame();

        videos.OnButton3();
        // Only the hovered button's boundary is shown.
        Assert.Equal(new[] { false, false, true, false }, new[] { 1, 2, 3, 4 }.Select(i => Scenes.Shown(videos, "boundary" + i)).ToArray());

        // Opening video2 hides its button and makes every button non-interactable until it closes.
        videos.boundary2Anim();
        Assert.True(Scenes.Shown(videos, "video2"));
        Assert.False(Scenes.Shown(videos, "button2"));
        Assert.True(animator.GetBool("video2AnimOpen"));
        Assert.All(buttons, b => Assert.False(Scenes.Get<GameObject>(videos, b).GetComponent<Button>().interactable));

        // closeVid only acts while the pointer is over the background.
        videos.OnBgExit();
        videos.closeVid();
        Assert.False(animator.GetBool("video2AnimClose"));
        videos.OnBgEnter();
        videos.closeVid();
        Assert.True(animator.GetBool("video2AnimClose"));
        // The button returns about 2 s after closing, with the video hidden, the title back and
        // all buttons interactive again.
        Host.Run(1.9f);
        Assert.False(Scenes.Shown(videos, "button2"));
        Host.Run(0.2f);
        Assert.True(Scenes.Shown(videos, "button2"));
        Assert.False(Scenes.Shown(videos, "video2"));
        Assert.True(Scenes.Shown(videos, "titleText"));
        Assert.All(buttons, b => Assert.True(Scenes.Get<GameObject>(videos, b).GetComponent<Button>().interactable));

        videos.NextScene();
        Host.Frame();
        Assert.Equal("03_HomeScreen", Scenes.Active);
    }

    [Fact]
    public void J34_LanguageChangesByCodeDropdownAndMenu()
    {
        Host.NewWorld("03_HomeScreen");
        Scenes.Persistent();
        // Before the menu and dropdown exist, localization is not ready, and the change is refused
        // with a warning.
        LanguageManager.Instance.ChangeLanguage("ta");
        Assert.Contains("Warning: [LanguageManager] Localization is not initialized yet. Cannot change language.", Host.Logs);
        LanguageMenu menu = null;
        TMP_Dropdown dropdown = null;
        Host.Build(() =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            menu = Scenes.Fill(new GameObject("LanguageMenu").AddComponent<LanguageMenu>());
            dropdown = Scenes.Fill(new GameObject("Languages").AddComponent<LanguageDropdown>()).dropdown;
        });
        Host.Frame();
        // The selected button follows the current locale, English at first.
        Assert.Equal(menu.btnEn.gameObject, EventSystem.current.currentSelectedGameObject);
        Host.Frame();

        LanguageManager.Instance.ChangeLanguage("ta");
        Assert.Equal("ta", LanguageManager.Instance.GetCurrentLocaleCode());
        // An unknown code logs an error and keeps "ta", so btnTa ends up selected.
        LanguageManager.Instance.ChangeLanguage("fr");
        Assert.Contains("Error: [LanguageManager] Locale with code 'fr' not found.", Host.Logs);
        Host.Frame();
        Assert.Equal(menu.btnTa.gameObject, EventSystem.current.currentSelectedGameObject);
        Assert.Equal(new[] { "English", "Hindi", "Tamil" }, dropdown.options.Select(o => o.text));

        // The refresh sets the dropdown to the current locale, Tamil at 2. Choosing 1 switches to
        // "hi".
        Object.FindObjectOfType<LanguageDropdown>().RefreshDropdown();
        Assert.Equal(2, dropdown.value);
        dropdown.value = 1;
        Assert.Equal("hi", LanguageManager.Instance.GetCurrentLocaleCode());
        Host.Frame();
        Assert.Equal(menu.btnHi.gameObject, EventSystem.current.currentSelectedGameObject);
    }
}
