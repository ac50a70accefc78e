/*
 * Sound asset that sets a clip, volume, pitch and loop flag on the AudioSource it is given, then
 * starts it. Volume and pitch are drawn at random between each RangedFloat's bounds; with
 * waitForSound set, a call is dropped while the source is still playing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Audio Events/Simple")]
public class SimpleAudioEvent : AudioEvent
{
	public AudioClip[] clips;

	[MinMaxRange(0, 1)]
	public RangedFloat volume;

    public bool loop;

    private bool canPlay;
    public bool waitForSound;
    [MinMaxRange(0.5f, 5f)]
    public RangedFloat pitch;

    public override void Play(AudioSource source)
    {
        // An empty clip list plays nothing.
        if (clips.Length == 0)
            return;

        if (waitForSound && source.isPlaying)
            canPlay = false;
        else
            canPlay = true;

        if (canPlay)
        {
            // The int overload of Random.Range excludes the upper bound, so any index from 0 to
            // Length - 1 can be picked.
            source.clip = clips[Random.Range(0, clips.Length)];
            source.volume = Random.Range(volume.minValue, volume.maxValue);
            source.pitch = Random.Range(pitch.minValue, pitch.maxValue);
            source.loop = loop;
            source.Play();
        }
    }

    public override void Play(AudioSource source, int i)
    {
        if (clips.Length == 0)
            return;

        if (waitForSound && source.isPlaying)
            canPlay = false;
        else
            canPlay = true;

        if (canPlay)
        {
            // i counts from 1, so i = 1 plays the first clip.
            source.clip = clips[i-1];
            source.volume = Random.Range(volume.minValue, volume.maxValue);
            source.pitch = Random.Range(pitch.minValue, pitch.maxValue);
            source.loop = loop;
            source.Play();
        }
    }

    public override void PlayGlitch(AudioSource source)
    {
        if (clips.Length == 0)
            return;

        if (waitForSound && source.isPlaying)
            canPlay = false;
        else
            canPlay = true;

        if (canPlay)
        {
            source.clip = clips[Random.Range(0, clips.Length)];
            source.volume = Random.Range(volume.minValue, volume.maxValue);
            // The pitch is fixed at five times the upper bound, so a max of 1.2 gives 6.
            source.pitch = pitch.maxValue * 5;
            source.loop = loop;
            source.Play();
        }
    }
}
