using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Destroys root objects found in the DontDestroyOnLoad scene, keeping any whose name
/// matches one of the whitelisted objects, then destroys itself.
/// </summary>
public class SceneCleaner : MonoBehaviour
{
    public List<GameObject> whitelist = new List<GameObject>();

    void Awake()
    {
        Debug.Log("SceneCleaner Awake - Cleaning scene");
        
        // Build a HashSet for faster whitelist lookups
        HashSet<string> whitelistNames = new HashSet<string>();
        foreach (GameObject whitelistedGo in whitelist)
        {
            if (whitelistedGo != null)
            {
                // Only names are compared, so any DontDestroyOnLoad root sharing a name with a
                // whitelisted object survives, and duplicate names collapse to one entry.
                whitelistNames.Add(whitelistedGo.name);
            }
        }
        
        // Find all GameObjects that are children of DontDestroyOnLoad scene
        Transform[] allTransforms = FindObjectsOfType<Transform>();
        foreach (Transform transform in allTransforms)
        {
            GameObject go = transform.gameObject;
            
            // Check if this GameObject is in the DontDestroyOnLoad scene
            if (go.scene.name == "DontDestroyOnLoad" && transform.parent == null)
            {
                if (!whitelistNames.Contains(go.name))
                {
                    Debug.Log($"Destroying {go.name} from DontDestroyOnLoad");
                    // Destroy is deferred to the end of the frame, so the array stays valid while
                    // the loop continues.
                    Destroy(go);
                }
                else
                {
                    Debug.Log($"Keeping whitelisted {go.name} from DontDestroyOnLoad");
                }
            }
        }
        
        Debug.Log("SceneCleaner Awake - Finished cleaning scene");
        // Destroy the scene cleaner itself
        Destroy(gameObject);
    }
}
