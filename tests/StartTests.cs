using EngineHost;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void J0_AKeyAfterTheTitleLoadsTheInstructionVideoWithTheManagersKept()
    {
        Host.NewWorld();
        GameObject instructionTexts = OpeningScene.Build();
        // A key after 1 s moves to 01_StartScene, whose instruction texts stay hidden for about 2
        // s. A key after they show loads the video scene with all four managers still alive.
        Host.Run(1f);
        Host.Press(KeyCode.Space);
        Host.Frame(3);
        Assert.Equal("01_StartScene", Scenes.Active);
        Assert.False(instructionTexts.activeSelf);

        Host.Run(2.1f);
        Assert.True(instructionTexts.activeSelf);
        Host.Press(KeyCode.A);
        Host.Frame(2);
        Assert.Equal("02_InstructionVideoScene", Scenes.Active);
        Assert.True(GlobalSceneManager.Instance && MouseCursor.Instance && ClickDwellCondition.Instance && LanguageManager.Instance);
    }
}
