	/*
	 * Keeps one persistent audio object, reached through the static instance, that plays the music
	 * and the game's sound effects. Muting works through volume: Awake reads the saved mute
	 * setting and either applies the configured volumes or sets them to zero, and the music starts
	 * in both cases.
	 */
	using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {
	
	public static SoundManager instance;
	
	public AudioSource music;
	public AudioSource distanceLineSound;
	public AudioSource recordSound;
	public AudioSource bubblesStartSound;
	public AudioSource dieSound;
	public AudioSource waterloop;
	
	
	
	public bool mute;
	
	
	public float musicVol;
	
	public float distanceLineSoundVol;
	
	public float recordSoundVol;
	
	public float bubblesStartSoundVol;
	
	public float dieSoundVol;
	
	public float waterloopVol;

	void Start () {
	
	}
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		instance = this;
		
		// A missing key reads as 0, so sound is on by default.
		if (PlayerPrefs.GetInt("mute", 0) == 0)
		{
			mute = false;
			PlayAllSounds();
		}
		else
		{
			mute = true;
			StopAllSounds();
		}
		
		PlayMusic();
	}
	
	public void PlayMusic()
	{
		music.Play();
	}
	
	public void PlayWaterloop(float delay)
	{
		if (!mute)
		{
			// Coroutines here are started and stopped by name, because StopCoroutine with a string
			// only stops coroutines started with that string; this call cancels any fade-out in
			// progress.
			StopCoroutine("StopWaterloopCor");
			StartCoroutine("PlayWaterloopCor");
		}
	}
	
	public void StopWaterloop()
	{
		if (!mute)
		{
			StopCoroutine("PlayWaterloopCor");
			StartCoroutine("StopWaterloopCor");
		}
	}
	
	public IEnumerator PlayWaterloopCor()
	{
		waterloop.volume = 0;
		waterloop.PlayDelayed(0);
		// Rises by 0.1 every 0.15 seconds, reaching full volume in about 1.5 seconds.
		while (waterloop.volume < 1)
		{
			waterloop.volume += 0.1f;
			
			yield return new WaitForSeconds(0.15f);
		}
	}
	
	public IEnumerator StopWaterloopCor()
	{
		while (waterloop.volume > 0)
		{
			waterloop.volume -= 0.1f;
			
			yield return new WaitForSeconds(0.15f);
		}
		// Stops the source only once the fade has reached 0.
		waterloop.Stop();
	}
	
	
	public void PlayDistanceLineSound(float delay)
	{
		// Sound effects play whether muted or not; when muted, their volume is zero.
		distanceLineSound.PlayDelayed(delay);
	}
	
	public void PlayRecordSound(float delay)
	{
		recordSound.PlayDelayed(delay);
	}
	
	public void PlayBubblesStartSound(float delay)
	{
		bubblesStartSound.PlayDelayed(delay);
	}
	
	public void PlayDieSound(float delay)
	{
		dieSound.PlayDelayed(delay);
	}
	
	
	public void StopAllSounds()
	{
		music.volume = 0f;
		waterloop.volume = 0f; 
		distanceLineSound.volume = 0f;
		recordSound.volume = 0f;
		bubblesStartSound.volume = 0f;
		dieSound.volume = 0f;
	}
	
	public void PlayAllSounds()
	{
		music.volume = musicVol;
		waterloop.volume = waterloopVol; 
		distanceLineSound.volume = distanceLineSoundVol;
		recordSound.volume = recordSoundVol;
		bubblesStartSound.volume = bubblesStartSoundVol;
		dieSound.volume = dieSoundVol;
	}
}
