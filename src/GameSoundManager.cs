/*
 * Plays clips by index from _audioClips on two sources added in Awake: one for music that may
 * loop, one for effects. Every play call does nothing while muted. The first instance is kept
 * across scene loads and reached through _instance.
 */
using UnityEngine;

public class GameSoundManager : MonoBehaviour {

	public static GameSoundManager _instance;
	public AudioClip[] _audioClips;
	public bool _mute;

	AudioSource mainAudio;
	AudioSource effectAudio;

	// One manager lives across scenes; a later one removes itself.
	void Awake()
	{
		if (_instance != null) {
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);

		mainAudio = gameObject.AddComponent<AudioSource>();
		effectAudio = gameObject.AddComponent<AudioSource>();
	}

	void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}

	public void MainAudioPlay(int index, bool loop)
	{
		if (_mute)
			return;
		mainAudio.clip = _audioClips[index];
		mainAudio.loop = loop;
		mainAudio.Play();
	}

	public void MainAudioStop()
	{
		mainAudio.Stop();
	}

	public void EffectAudioPlay(int index)
	{
		EffectAudioPlay(_audioClips[index]);
	}

	public void EffectAudioPlay(AudioClip clip)
	{
		if (_mute)
			return;
		effectAudio.clip = clip;
		effectAudio.Play();
	}

	public void EffectAudioStop()
	{
		effectAudio.Stop();
	}

	public float GetClipPlayLength(int index)
	{
		return _audioClips[index].length;
	}

	public void SoundControl()
	{
		_mute = !_mute;
		// Unmuting restarts nothing; music returns only with the next MainAudioPlay.
		if (_mute) {
			MainAudioStop();
			EffectAudioStop();
		}
	}
}
