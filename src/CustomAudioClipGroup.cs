/*
 * Serializable data for named sound groups: each group holds named items, and each item holds
 * clips with volumes, one of which is picked at random.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CustomAudioClipGroup
{
    public string groupName;

    public List<CustomAudioClipItem> clipItems;

    [HideInInspector]
    public bool open;

    public string aboutClip = "Como es este sonido?";

    public CustomAudioClipGroup()
    {
        clipItems = new List<CustomAudioClipItem>();
    }

    public CustomAudioClip GetRandomClip(string subGroupName)
    {
        // Uses the first item whose name matches exactly, then leaves the random pick to that
        // item.
        return clipItems.Find(c => c.itemName.Equals(subGroupName)).GetRandomClip();
    }
}

[System.Serializable]
public class CustomAudioClipItem
{
    public string itemName;
    [HideInInspector]
    public bool open;

    public List<CustomAudioClip> clips;

    public CustomAudioClipItem()
    {
        clips = new List<CustomAudioClip>();
    }

    public CustomAudioClip GetRandomClip()
    {
        // With int arguments Random.Range excludes the upper bound, so each index from 0 to
        // Count-1 is equally likely.
        return clips[Random.Range(0, clips.Count)];
    }
}

[System.Serializable]
public class CustomAudioClip
{
    public AudioClip clip;
    public float volume = 1;
}
