/*
 * Adds two AudioSources in Awake, one for effects and one for music, which other scripts play the
 * Sounds assets on.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public SimpleAudioEvent[] Sounds;
    public AudioSource aSource;
    public AudioSource musicSource;
    // Use this for initialization
    void Awake () {
        aSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        musicSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
        aSource.playOnAwake = false;
    }
}
