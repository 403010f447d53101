/*
 * Plays one-shot sound effects through one AudioSource at volumes derived from soundsVolume, with
 * a small random pitch shift on the quiet and loud variants.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public AudioSource soundAudioSource;

    public AudioClip deathSound;
    public AudioClip[] attacks;
    public AudioClip[] run;
    public AudioClip win;
    public AudioClip loose;
    public AudioClip eatPizza;

    public float musicVolume = 1f;
    public float soundsVolume = 1f;
    // Start is called before the first frame update
    void Start()
    {
        soundAudioSource = GetComponent<AudioSource>();
    }

    public void PlaySound(AudioClip sound)
    {
        soundAudioSource.pitch = Random.Range(.92f, 1.08f);
        // PlayOneShot scales the clip by this factor, so with soundsVolume at 1 it plays at 0.8
        // here and at 1.5 in PlaySoundAloud.
        soundAudioSource.PlayOneShot(sound, soundsVolume - 0.2f);
    }
    public void PlaySoundAloud(AudioClip sound)
    {
        soundAudioSource.pitch = Random.Range(.92f, 1.08f);
        soundAudioSource.PlayOneShot(sound, soundsVolume + 0.5f);
    }

    public void PlayRandom(params AudioClip[] clips)
    {
        // The int overload of Random.Range excludes the maximum, so the index runs from 0 to
        // Length-1.
        int randomIndex = Random.Range(0, clips.Length);
        AudioClip randomClip = clips[randomIndex];

        // Pitch is not set here, so it keeps whatever the last PlaySound call chose.
        soundAudioSource.PlayOneShot(randomClip, soundsVolume);
    }
}
