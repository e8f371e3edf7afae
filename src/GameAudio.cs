using UnityEngine;

public class GameAudio: Singleton<GameAudio>
{
	[SerializeField]
	private AudioSource m_MenuMusic;
	[SerializeField]
	private AudioSource m_GameMusic;
	[SerializeField]
	private AudioSource m_GameOverSound;

	public bool soundMuted
	{
		get {
			return PlayerPrefs.GetInt("SoundMuted", 0) == 1;
		}
	}

	void Start()
	{
		UpdateMusic();
		// A restart from game over goes straight to play, and InGame starts its music.
		if(Loader.manualStart) {
			m_MenuMusic.Play();
		}
	}

	public void MuteUnMuteSound()
	{
		PlayerPrefs.SetInt("SoundMuted", soundMuted ? 0 : 1);
		PlayerPrefs.Save();
		UpdateMusic();
	}

	// Mutes through pause, not volume, which Settings rewrites on pause and resume.
	public void UpdateMusic()
	{
		bool muted = soundMuted;
		AudioListener.pause = muted;
		m_MenuMusic.mute = muted;
		m_GameMusic.mute = muted;
	}

	public void InGame()
	{
		m_MenuMusic.Stop();
		if(!m_GameMusic.isPlaying) {
			m_GameMusic.Play();
		}
	}

	public void GameOver()
	{
		m_GameMusic.Stop();
		m_GameOverSound.Play();
	}
}
