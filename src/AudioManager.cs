/*
 * Central sound player that survives scene loads and is reached through a static instance. Start
 * copies the groups from the AudioContentHolder resource into groupList. The string-based PlayClip
 * overloads look up a group by name, ask it for a random clip of a named item, and play that clip
 * as a one-shot, as the looping main clip, or after a delay. The AudioClip overloads and Play skip
 * the lookup and play straight on the same AudioSource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so callers can only use it after this object has awoken.
    /// </summary>
    public static AudioManager instance;
    public List<CustomAudioClipGroup> groupList;
    public GameObject audioClip_prefab;
    public string testKey;
    public string testGroupName;
    public string testItemName;
    public AudioSource audioSource;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        audioSource = GetComponent<AudioSource>();
    }

	void Start () 
    {
        AudioContentHolder clipHolder = Resources.Load( "AudioContentHolder") as AudioContentHolder;
        // A new list is built, so adding or removing groups at runtime leaves the asset's list
        // unchanged; the group objects themselves are shared.
        groupList = new List<CustomAudioClipGroup>(clipHolder.aGroups);
	}

    [ContextMenu("GetClipForKey")]
    public void GetClipForKey()
    {
    }

    public CustomAudioClip GetClip(string groupKey, string subGroupKey)
    {
        // Matches groupName exactly and case-sensitively; if names repeat, the first match wins.
        CustomAudioClipGroup group = groupList.Find(g => g.groupName.Equals(groupKey));
        if (group == null)
        {
            Debug.LogWarning("No existe el grupo " + groupKey);
        }
        else
        {
            CustomAudioClip result = group.GetRandomClip(subGroupKey);
            if (result == null)
            {
                Debug.LogWarning("No hay clips en el grupo solicitado.");
            }
            else
            {
                return result;
            }
        }
        // Returns null both when the group is missing and when no clip comes back, after logging a
        // warning.
        return null;
    }

    public void PlayClip(AudioClip clip, float volume)
    {
        // PlayOneShot lets clips overlap on the shared source without replacing its main clip.
        audioSource.PlayOneShot(clip, volume);
    }

    public void PlayClip(AudioClip clip)
    {
        audioSource.PlayOneShot(clip, 1);
    }

    public void PlayClip(string groupKey, string subGroupKey)
    {
        CustomAudioClipGroup group = groupList.Find(g => g.groupName.Equals(groupKey));
        if (group == null)
        {
            Debug.LogWarning("No existe el grupo " + groupKey);
        }
        else
        {
            CustomAudioClip result = group.GetRandomClip(subGroupKey);
            if (result == null)
            {
                Debug.LogWarning("No hay clips en el grupo solicitado.");
            }
            else
            {
                audioSource.PlayOneShot(result.clip, result.volume);
            }
        }
    }

    public void PlayClip(string groupKey, string subGroupKey, bool setLoop)
    {
        CustomAudioClipGroup group = groupList.Find(g => g.groupName.Equals(groupKey));
        if (group == null)
        {
            Debug.LogWarning("No existe el grupo " + groupKey);
        }
        else
        {
            CustomAudioClip result = group.GetRandomClip(subGroupKey);
            if (result == null)
            {
                Debug.LogWarning("No hay clips en el grupo solicitado.");
            }
            else
            {
                // Unlike the other overloads, this replaces the source's main clip and restarts
                // it, stopping whatever that clip was playing.
                audioSource.clip = result.clip;
                audioSource.loop = setLoop;
                audioSource.Play();
            }
        }
    }

    public void PlayClip(string groupKey, string subGroupKey, float delay)
    {
        CustomAudioClipGroup group = groupList.Find(g => g.groupName.Equals(groupKey));
        if (group == null)
        {
            Debug.LogWarning("No existe el grupo " + groupKey);
        }
        else
        {
            CustomAudioClip result = group.GetRandomClip(subGroupKey);
            if (result == null)
            {
                Debug.LogWarning("No hay clips en el grupo solicitado.");
            }
            else
            {
                // The clip is chosen now and played after delay seconds; the coroutine stops if
                // this GameObject is deactivated first.
                StartCoroutine(PlayOneShotDelayed(result, delay));
            }
        }
    }

    IEnumerator PlayOneShotDelayed(CustomAudioClip result, float delay)
    {
        yield return new WaitForSeconds(delay);
        audioSource.PlayOneShot(result.clip, result.volume);
    }

    public void Play(AudioClip clip, float volume)
    {
        audioSource.PlayOneShot(clip, volume);
    }
}
