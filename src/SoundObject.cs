/*
 * Pairs a name with an audio clip; serializable so Unity can store and edit it.
 */
using UnityEngine;

[System.Serializable]
public struct SoundObject
{
    public string name;
    public AudioClip sound;
}
