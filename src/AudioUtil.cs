/*
 * Plays the game's background music and a fixed set of twelve sound effects through one lazily
 * created shared instance. The first GetInstance call runs Init, which finds the "_Audio" and
 * "MainController" scene objects and takes their AudioSources. Init also keeps the clip already on
 * the music source as the main-menu track and loads the effect clips. Every play method checks
 * isAudioOn, which starts false, so nothing sounds until SetAudioOn or ClickBtnAudio turns audio
 * on.
 */
using UnityEngine;

public class AudioUtil
{
	private const int soundTotal = 12;
	public bool isAudioOn = false;

	private static AudioUtil instance = null;
	
	// sound effect audio source
	private AudioSource bgAudio;	
	
	// audio sound effect clip
	private AudioClip[] soundEffects;
	
	// background music
	private GameObject bgMusicObj;
	private AudioSource bgMusic;
	private AudioClip mainMenuMusic;
	private AudioClip inGameMusic;
	
	// audio object
	private GameObject audioObject;
	
	public AudioUtil ()
	{		
		
	}
	
	private void Init(){
		
		audioObject = GameObject.Find("_Audio");		
		// BGM player - _Audio
		bgAudio = audioObject.GetComponent("AudioSource") as AudioSource;
		
		bgMusicObj = GameObject.Find("MainController");
		bgMusic = bgMusicObj.GetComponent("AudioSource") as AudioSource;
		
		// main menu music
		mainMenuMusic = bgMusic.clip;
		
		// audio effect
		soundEffects = new AudioClip[soundTotal];	
		InitAudioEffect();		
	}
	
	public static AudioUtil GetInstance(){
		
		if (instance == null) {
			instance = new AudioUtil ();
			instance.Init();
		}
		
		return instance;
	}
	
	//	audio effect for index from 0 to 11
	public void InitAudioEffect(){
		
		for(int i = 0; i < soundTotal; i ++){
			// Clips are loaded by index, so slot 3 comes from "_Audio/3"; a missing resource
			// leaves a null slot, which PlaySoundEffect skips.
			soundEffects[i] = Resources.Load("_Audio/" + i.ToString()) as AudioClip;	
		}
	}	
	
	public void PlaySoundEffect(SoundEffectType type){
		if(isAudioOn){
			// The enum value is used directly as the array index, so it must lie between 0 and 11.
			if(soundEffects[(int) type]){
				AudioSource.PlayClipAtPoint(soundEffects[(int) type], audioObject.transform.position);
			}
		}
	}	
	
	
	/***************************************
	 *  for button click sound
	/***************************************/
	public void PlayButtonClickedSound(){
		PlaySoundEffect(SoundEffectType.ButtonClick);
	}		
	
	/***************************************
	 *  for audios on or off
	/***************************************/
	public void ClickBtnAudio(){
		if(GetAudioState()){
			SetAudioOff();
		}else{
			SetAudioOn();
			// The click sound comes after SetAudioOn because PlaySoundEffect stays silent while
			// audio is off.
			PlayButtonClickedSound();			
		}
	}
		
	public bool GetAudioState(){
		return isAudioOn;
	}
	
	public void SetAudioOff(){
		isAudioOn = false;
		bgAudio.Pause();
		StopBackgroundMusic();
	}
	
	public void SetAudioOn(){
		
		isAudioOn = true;
		bgAudio.Play();
		if(!bgMusic.isPlaying){
			bgMusic.Play();
		}
	}

	public void PlayMainMenuBGMusic(){
		if(isAudioOn){	
			if(bgMusic.clip != mainMenuMusic){
				bgMusic.clip = mainMenuMusic;
			}
			bgMusic.Play();
		}
	
	}
	
	public void PlayInGameMusic(){
		
		if(isAudioOn){
			// The in-game clip is loaded on first use and then kept for later calls.
			if(inGameMusic == null){
				inGameMusic = Resources.Load("_Audio/playing_music") as AudioClip;
			}
			
			if(bgMusic.clip != inGameMusic){
				bgMusic.clip = inGameMusic;
			}
			bgMusic.Play();
		}
	}
	
	public void StopBackgroundMusic(){
		if(bgMusic.isPlaying){
			bgMusic.Pause();
		}
	}
}
