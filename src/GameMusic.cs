/*
 * Keeps one music object alive across scene loads and switches its AudioSource on or off from a
 * toggle flag.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour
{
	[SerializeField] bool playMusic = true;

	AudioSource _audioSource;

	void Awake()
	{
		// A second copy found at wake is disabled and destroyed, so the first one keeps playing
		// across scenes.
		if (FindObjectsOfType<GameMusic>().Length > 1)
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			_audioSource = GetComponent<AudioSource>();
		}
	}

	public bool IsMusicPlaying()
	{
		return playMusic;
	}

	public bool ChangeMusicPlay()
	{
		playMusic = !playMusic;
		MusicController();

		return playMusic;
	}

	public void PlayMusic()
	{
		if (_audioSource.isPlaying) return;

		_audioSource.Play();
	}

	public void StopMusic()
	{
		_audioSource.Stop();
	}

	public void MusicController()
	{
		if (playMusic)
			PlayMusic();
		else
			StopMusic();
	}
}
