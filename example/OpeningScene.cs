using EngineHost;
using UnityEngine;

/// <summary>
/// The opening scene (build index 0) as its scene file would hold it: the persistent managers, and
/// InstructionText with its title and instruction panels.
/// </summary>
public static class OpeningScene
{
    public static MouseCursor Persistent()
    {
        MouseCursor mouseCursor = null;
        Host.Build(() =>
        {
            new GameObject("GlobalSceneManager").AddComponent<GlobalSceneManager>();
            var cursor = new GameObject("MouseCursor");
            mouseCursor = Host.Set(cursor.AddComponent<MouseCursor>(), "customCursor", new Sprite { name = "cursor" });
            Host.Set(mouseCursor, "car", new Sprite { name = "car" });
            Host.Set(mouseCursor, "pausedCursor", new Sprite { name = "paused" });
            Host.Set(mouseCursor, "spriteRenderer", cursor.AddComponent<SpriteRenderer>());
            new GameObject("ClickDwellCondition").AddComponent<ClickDwellCondition>();
            new GameObject("LanguageManager").AddComponent<LanguageManager>();
        });
        return mouseCursor;
    }

    /// <summary>Builds the scene and gives its instruction panel, which shows once the title is over.</summary>
    public static GameObject Build()
    {
        var instructionTexts = new GameObject("InstructionTexts");
        Host.Build(() =>
        {
            InstructionText instructions = new GameObject("InstructionText").AddComponent<InstructionText>();
            Host.Set(instructions, "titleSequence", new GameObject("TitleSequence"));
            Host.Set(instructions, "instructionTexts", instructionTexts);
            instructions.mouseCursor = Persistent();
        });
        return instructionTexts;
    }
}
