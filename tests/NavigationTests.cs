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
        Host.Frame();
        GlobalSceneManager.Instance.LoadScene(7);
        Host.Frame();
        Assert.Equal("11_Activity3Switch1", Scenes.Active);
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
}
