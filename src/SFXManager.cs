/*
 * Plays clips from an inspector-filled list on two sources: the AudioSource on this object and the
 * AudioSource on the first child of the AudioListener's object. Start and OnPostLoad fetch both
 * sources in the same way. PlaySoundEffect always restarts its source with the new clip, while
 * PlayGameSoundEffect ignores a request while its source is still playing.
 */
using System.Collections.Generic;
using UnityEngine;
using ZSerializer;

public class SFXManager : PersistentMonoBehaviour
{
    [SerializeField]
    private List<AudioClip> soundEffects;

    private AudioSource audioSource;
    private AudioSource gameAudioSource;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        gameAudioSource = FindObjectOfType<AudioListener>().transform.GetChild(0).GetComponent<AudioSource>();
    }

    public override void OnPostLoad()
    {
        audioSource = GetComponent<AudioSource>();
        gameAudioSource = FindObjectOfType<AudioListener>().transform.GetChild(0).GetComponent<AudioSource>();
    }

    /// <summary>
    /// The index must lie within soundEffects, or the list indexer throws.
    /// </summary>
    public void PlaySoundEffect(int index)
    {
        audioSource.clip = soundEffects[index];
            audioSource.Play();
    }

    public void PlayGameSoundEffect(int index)
    {
        if (!gameAudioSource.isPlaying)
        {
            gameAudioSource.clip = soundEffects[index];
            gameAudioSource.Play();
        }
    }
}
