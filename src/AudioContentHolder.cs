/*
 * Serialized asset holding the list of named sound groups.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioContentHolder : ScriptableObject {

    public List<CustomAudioClipGroup> aGroups;
}
