// Stand-in for the maker's framework audio (AudioClipData, AudioManager): plain replacement so the
// project's code runs here. Nothing is heard: AudioManager prints "[audio] <what> <name>".
using UnityEngine;

/// <summary>A sound asset, known here by its name.</summary>
public class AudioClipData : Object { }

public class AudioManager : UnitySingleton<AudioManager>
{
    public void PlaySoundEffect(string name) => Debug.Log("[audio] sound " + name);
    public void PlaySoundEffect(AudioClipData clip) => Debug.Log("[audio] sound " + clip?.name);

    /// <summary>A looping sound: returns the AudioSource (on a new object) that the caller plays, parents and stops.</summary>
    public AudioSource PlayLongSoundEffect(AudioClip clip)
    {
        Debug.Log("[audio] long " + clip?.name);
        var source = new GameObject("Audio " + clip?.name).AddComponent<AudioSource>();
        source.clip = clip;
        return source;
    }
}
