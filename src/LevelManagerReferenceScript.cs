/*
 * Relays button presses to the persistent LevelManager, which loads the scene set for each
 * difficulty.
 */
using UnityEngine;

public class LevelManagerReferenceScript : MonoBehaviour
{
    public void LoadEasyLevel() => LevelManager.Instance.LoadLevel(LevelManager.SceneLevels.EASY);
    public void LoadMediumLevel() => LevelManager.Instance.LoadLevel(LevelManager.SceneLevels.MEDIUM);
    public void LoadHardLevel() => LevelManager.Instance.LoadLevel(LevelManager.SceneLevels.HARD);
}
