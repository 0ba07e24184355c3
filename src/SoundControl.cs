/*
 * Plays sound effects and looping background music through two AudioSources on child GameObjects
 * that persist across scenes. The constructor maps names to file names, and each clip is loaded
 * from Resources/sounds on first use and cached. BGM has a small state machine: Update ramps the
 * volume by 0.5 per second while fading and stops playback when a fade-out reaches zero. Global
 * mute goes through AudioListener.volume, and ChangeBGM cycles through the three tracks.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundControl : SingleTon<SoundControl> {
	SoundPlayer se = new SoundPlayer();
	SoundPlayer bgm = new SoundPlayer();

	float volume = 1f;
	int bgmNo = 1;

	private enum State {
		play,
		fadeOut,
		fadeIn,
		pause,
		stop,
	}

	State state = State.stop;

	public SoundControl() {
		bgm.clips.Add("bgm01", new AudioClips("bossa_glocken"));
		bgm.clips.Add("bgm02", new AudioClips("bossa_flute01"));
		bgm.clips.Add("bgm03", new AudioClips("bossa_hamoari"));

		se.clips.Add("hamPush", new AudioClips("puyon1"));
		se.clips.Add("hamFall", new AudioClips("aruku03"));
		se.clips.Add("heart", new AudioClips("jump02"));
		se.clips.Add("btn01", new AudioClips("ka"));
		se.clips.Add("btn02", new AudioClips("ko"));
		se.clips.Add("floorPush", new AudioClips("floor"));
		se.clips.Add("spBtn01", new AudioClips("hamuketu02"));
		se.clips.Add("fanfare", new AudioClips("punyun02"));
	}

	public void Start () {
		if (se.player == null) {
			se.player = new GameObject ("SEPlayer");
			se.source = se.player.AddComponent<AudioSource> ();

			se.player.transform.parent = transform;
			DontDestroyOnLoad (se.player);
		}

		if (bgm.player == null) {
			bgm.player = new GameObject ("BGMPlayer");
			bgm.source = bgm.player.AddComponent<AudioSource> ();

			bgm.player.transform.parent = transform;
			DontDestroyOnLoad (bgm.player);
		}

		se.player.audio.volume = 0.7f;
		bgm.player.audio.volume = 1.0f;
	}

	public void PlaySE(string name) {
		if (!se.clips.ContainsKey (name))
			return;
		if (se.clips [name].clip == null)
			se.clips [name].clip = Resources.Load ("sounds/" + se.clips [name].name) as AudioClip;
		se.source.PlayOneShot (se.clips [name].clip);
	}

	public void PlayBGM(string name) {

		if (bgm.player == null) {
			bgm.player = new GameObject ("BGMPlayer");
			bgm.source = bgm.player.AddComponent<AudioSource> ();
			
			bgm.player.transform.parent = transform;
			DontDestroyOnLoad (bgm.player);
		}

		// State and volume are reset even when the name is unknown and nothing is played.
		state = State.play;
		volume = 1f;
		if (!bgm.clips.ContainsKey (name))
			return;
		if (bgm.clips [name].clip == null)
			bgm.clips [name].clip = Resources.Load ("sounds/" + bgm.clips [name].name) as AudioClip;
		bgm.source.clip = bgm.clips [name].clip;
		bgm.source.loop = true;
		bgm.source.volume = volume;
		bgm.source.Play ();
	}

	public void StopBGM() {
		state = State.stop;
		bgm.source.Stop();
	}

	public void PauseBGM() {
		state = State.pause;
		bgm.source.Pause();
	}

	/// <summary>
	/// The ramp starts from the volume field, not the source volume. After PlayBGM the field is 1,
	/// so a fade-out takes two seconds.
	/// </summary>
	public void FadeOutBGM() {
		state = State.fadeOut;
		bgm.source.volume = 1f;
	}

	public void FadeInBGM() {
		state = State.fadeIn;
		volume = 0f;
		bgm.source.volume = 0f;
	}

	void Update() {
		switch(state) {
		case State.fadeOut:
			// At 60 fps each frame removes about 0.0083 volume. A fade-in, after reaching 1, stays
			// in fadeIn and keeps clamping at 1.
			volume -= Time.deltaTime * 0.5f;
			if(volume < 0f) {
				volume = 0f;
				StopBGM();
			}
			bgm.source.volume = volume;
			break;

		case State.fadeIn:
			volume += Time.deltaTime * 0.5f;
			if(volume > 1f) {
				volume = 1f;
			}
			bgm.source.volume = volume;
			break;
		}
	}

	public void SettingSound(bool on){
		if (!on) {
			AudioListener.volume = 0.0f;
		} else {
			AudioListener.volume = 1.0f;
		}
	}

	/// <summary>
	/// This reports whether the global mute is off, not whether a track is actually playing.
	/// </summary>
	public bool IsBGMPlaying(){
		return AudioListener.volume > 0.0f;
	}

	public void SetSEVolume(bool isPlay){
		se.source.volume = isPlay ? 0.7f : 0;
	}

	public void ChangeBGM(){
		// bgmNo starts at 1, so successive calls play bgm02, bgm03, bgm01, bgm02 and so on.
		bgmNo++;
		if (bgmNo >= 4) {
			bgmNo = 1;
		}

		string bgmStr = "bgm0" + bgmNo;

		PlayBGM (bgmStr);
	}

	private class SoundPlayer {
		public GameObject player;
		public AudioSource source;
		public Dictionary<string, AudioClips> clips = new Dictionary<string, AudioClips>();
	}

	private class AudioClips {
		public string name;
		public AudioClip clip;
		public AudioClips(string fileName){
			this.name = fileName;
		}
	}
}
