/*
 * Serializable localized reference to a VideoClip, whose refresh method only writes a log line.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Video;

[System.Serializable]
public class LocalizedVideoClip : LocalizedAsset<VideoClip>
{
    public void RefreshAsset()
    {
        Debug.Log("Asset refreshed");
    }
}
