/*
 * Plays the clip loaded from sounds/<id> through one AudioSource made on first use; a perfect
 * count of 4 raises the pitch to 1.2.
 */
using UnityEngine;

public class CustomSoundManager : SharedInstance<CustomSoundManager>
{
    AudioSource source;

    public void playAudio(int id, int perfectCount = 0)
    {
        if (source == null)
        {
            source = new GameObject("Sound").AddComponent<AudioSource>();
        }
        // The pitch rises with the perfect counter.
        source.pitch = 1 + perfectCount * 0.05f;
        source.PlayOneShot(Resources.Load<AudioClip>("sounds/" + id));
    }
}
