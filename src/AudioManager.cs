/*
 * Plays clips through the one AudioSource on this object, so each new clip replaces and cuts off
 * the one before.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoSingleton<AudioManager>
{
    private AudioSource source;

    /// <summary>
    /// Caches the AudioSource so that Play can reach it.
    /// </summary>
    private void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    public void Play(AudioClip clip)
    {
        source.clip = clip;
        source.Play();
    }
}
