using UnityEngine;

/// <summary>
/// Plays an object's sounds through its AudioSource.
/// </summary>
public class AudioSystem : MonoBehaviour
{
    AudioSource source
    {
        get { return transform.GetOrAddComponent<AudioSource>(); }
    }

    public void PlayAudio(AudioClip clip)
    {
        source.PlayOneShot(clip);
    }

    /// <summary>
    /// Plays one of the clips at random.
    /// </summary>
    public void PlayAudio(AudioClip[] clips)
    {
        source.PlayOneShot(clips[Random.Range(0, clips.Length)]);
    }

    public void PlayLoopAudio(AudioClip clip)
    {
        source.clip = clip;
        source.loop = true;
        source.Play();
    }

    public void StopAudio()
    {
        source.Stop();
    }
}
