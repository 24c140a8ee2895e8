// Plays the host for the opening scene: builds it, runs frames printing what the game logs, presses
// the key named on the command line (Space when none) once the instructions show, and ends when
// 02_InstructionVideoScene has loaded.
using System;
using EngineHost;
using UnityEngine;
using UnityEngine.SceneManagement;

KeyCode key = args.Length > 0 ? Enum.Parse<KeyCode>(args[0], true) : KeyCode.Space;
Host.Logged = Console.WriteLine;
Host.NewWorld();
GameObject instructionTexts = OpeningScene.Build();
bool pressed = false;
while (SceneManager.GetActiveScene().name != "02_InstructionVideoScene" && !Host.QuitRequested)
{
    Host.Frame();
    if (!pressed && instructionTexts.activeSelf)
    {
        Console.WriteLine($"Pressing {key}");
        Host.Press(key);
        pressed = true;
    }
}
Scene active = SceneManager.GetActiveScene();
Console.WriteLine($"Active scene: {active.name} (build index {active.buildIndex})");
