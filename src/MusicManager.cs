using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZSerializer;

/// <summary>
/// Loops regular music, switches to action music during fights, and goes back to calm music 5
/// seconds after the last StopActionMusic.
/// </summary>
public class MusicManager : PersistentMonoBehaviour
{
	[SerializeField]
	private List<AudioClip> music;
	[SerializeField]
	private List<AudioClip> actionMusic;
	private AudioSource musicSource;
	private bool actionMusicPlaying = false;

	// Start is called before the first frame update
	void Start()
	{
		musicSource = GetComponent<AudioSource>();
		PlayRegularMusic();
	}

	public override void OnPostLoad()
	{
		musicSource = GetComponent<AudioSource>();
		PlayRegularMusic();
	}

	// Update is called once per frame
	void Update()
	{
		// Any time the source stops, including at the end of an action clip, regular music is
		// picked.
		if (!musicSource.isPlaying)
		{
			PlayRegularMusic();
		}
	}

	public void PlayActionMusic()
	{
		actionMusicPlaying = true;
		if (musicSource != null)
		{
			if (!actionMusic.Contains(musicSource.clip)) //if it is not already playing a action song we assign a random song to play.
			{
				// Needs at least one action clip, because Range(0, 0) returns 0 and the index
				// would be out of range.
				musicSource.clip = actionMusic[Random.Range(0, actionMusic.Count)];
			}
			if (!musicSource.isPlaying)
			{
				musicSource.Play();
			}
		}
	}

	public void PlayRegularMusic()
	{
		if (musicSource != null)
		{
			if (!music.Contains(musicSource.clip)) //if it is not already playing a regular song we assign a random song to play.
			{
				musicSource.clip = music[Random.Range(0, music.Count)];
			}
			if (!musicSource.isPlaying)
			{
				musicSource.Play();
			}
		}
	}

	public void StopActionMusic()
	{
		actionMusicPlaying = false;
		// Only the wait after the last stop counts; it is the only coroutine this script runs.
		StopAllCoroutines();
		StartCoroutine(CheckIfActionMusicShouldContinuePlaying());
	}

	IEnumerator CheckIfActionMusicShouldContinuePlaying()
	{
		yield return new WaitForSeconds(5);
		// A PlayActionMusic call during the wait sets the flag again and keeps the action music
		// playing.
		if (actionMusicPlaying == false) // check if 5 seconds was enough to know there is no more enemies around, then stop the song.
		{
			PlayRegularMusic();
		}
	}
}
