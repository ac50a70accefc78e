/*
 * Base asset type for sounds that play on a given AudioSource.
 */
using UnityEngine;

public abstract class AudioEvent : ScriptableObject
{
    public abstract void Play(AudioSource source);
    public abstract void Play(AudioSource source, int i);
    public abstract void PlayGlitch(AudioSource source);
}
