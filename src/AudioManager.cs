/*
 * Plays the game's sounds through six child AudioSources. Awake finds them by name and stores them
 * in static fields, so the static play, stop and volume methods work only after this object has
 * woken. Clips from the inspector array go into a static dictionary keyed by name. Background
 * music changes by an iTween fade out over five seconds, a one-second wait, and then the new clip
 * at full volume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {
	
	/// <summary>
	/// Keys are clip names and must be unique, because Add throws on a duplicate. The table is
	/// static, so it outlives scene loads until OnDestroy clears it.
	/// </summary>
	public static Dictionary<string,AudioClip> DicAudioClip = new Dictionary<string, AudioClip>();
	public static AudioManager AudioObject;
	public static AudioSource AudioBg;
	public static AudioSource AudioEffect;
	public static AudioSource AudioLand;
	public static AudioSource AudioMove;
	public AudioClip[] ArrayAudioClip;
	
	private static AudioSource audioWaterWave;
	private static AudioSource audioStamp;
	
	public static bool IsAudioBgOpen = true;	
	public static bool IsAudioEffectOpen = true;
	
	public static bool IsMusicOn = true;
	
	private string musicName = string.Empty;
	
	public  static float fadeTime = 5f;
	public  static float waitTime = 1f;
	
	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(gameObject);
		//get Audio Object
		AudioBg = gameObject.transform.FindChild("BgMusic").GetComponent<AudioSource>();
		AudioLand = gameObject.transform.FindChild("AudioLandscape").GetComponent<AudioSource>();
		AudioEffect = gameObject.transform.FindChild("AudioEffect_Common").GetComponent<AudioSource>();
		audioWaterWave = gameObject.transform.FindChild("AudioWaterWave").GetComponent<AudioSource>();	
		audioStamp = gameObject.transform.FindChild("AudioStamp").GetComponent<AudioSource>();
		AudioMove = gameObject.transform.FindChild("AudioMove").GetComponent<AudioSource>();
		
		foreach(AudioClip clip in ArrayAudioClip)
		{
			DicAudioClip.Add(clip.name,clip);
		}
		AudioObject = this;
		
		// These lookups throw if the names in GlobalManager have no matching clip in
		// ArrayAudioClip.
		AudioLand.clip = DicAudioClip[GlobalManager.GloAudioLandscapeName];
		AudioMove.clip = DicAudioClip[GlobalManager.GloAudioMoveName];
		AudioBg.clip = DicAudioClip[GlobalManager.GloSeasonMusicName[0]];
		AudioBg.volume = 1;
		AudioBg.Play();
		AudioLand.Play();
		// The clip set above has this same name and is already playing, so this call returns at
		// once without fading.
		PlayBgMusic(GlobalManager.GloSeasonMusicName[0]);
    }
	
	public static void StopMoveBGMusic(){
		if(!IsAudioBgOpen)
			return;
		AudioMove.Stop();
	}
	
	public static void PlayMoveBGMusic(){
		if(!IsAudioBgOpen)
			return;
		if(AudioMove.isPlaying){
			return;
		}
		AudioMove.Play();
	}
	
	public static void StopLandBGMusic(){
		if(!IsAudioBgOpen)
			return;
		AudioLand.Stop();
	}
	
	public static void PlayLandBGMusic(){
		if(!IsAudioBgOpen)
			return;
		if(AudioLand.isPlaying){
			return;
		}
		AudioLand.Play();
	}
	
	public static void PlayBgMusic(string name){
		if(!IsAudioBgOpen)
			return;
		// Asking for the current clip only resumes it if it has stopped; it never restarts or
		// fades.
		if(AudioBg.clip!=null && AudioBg.clip.name == name ){
			if(AudioBg.isPlaying)
				return;
			AudioBg.Play();			
			return;
		}
		// A name with no clip is ignored. Otherwise the fade always starts from volume 1, and the
		// clip changes only after fadeOutComplete runs, about fadeTime + waitTime later (6 seconds
		// by default).
		if(DicAudioClip.ContainsKey(name) ){		
			AudioObject.musicName = name;
			AudioObject.fadeOut();			
		}
	}
	
	private void fadeMusic(float value){
		// Music turned off by CloseMusic stays silent through the fade.
		AudioBg.volume = IsMusicOn ? value : 0f;
	}
	
	public void fadeOut(){
		
		Hashtable t = new Hashtable();
		t.Add("from",1f);
		t.Add("to",0f);
		t.Add("time",fadeTime);
		t.Add("easetype",iTween.EaseType.easeOutExpo);
		// iTween calls fadeMusic every frame with the current value, then calls fadeOutComplete on
		// this object when it ends.
		t.Add("onupdate","fadeMusic");
		t.Add("oncomplete","fadeOutComplete");
		t.Add("oncompletetarget",gameObject);
		iTween.ValueTo(gameObject,t);
	}
	
	public void fadeOutComplete(){
		StartCoroutine("wait");		
	}
	
	IEnumerator wait(){
		yield return new WaitForSeconds(waitTime);
		AudioBg.clip = DicAudioClip[musicName];
		AudioBg.volume = IsMusicOn ? 1f : 0f;		
		AudioBg.Play();
	}
	
	public void fadeIn(){
		
		AudioBg.clip = DicAudioClip[musicName];
		AudioBg.Play();		
		AudioBg.volume = 1f;
	}
	
	public static void PlayAudioEffect(string name,AudioEffectType type = AudioEffectType.Normal){
		if(!IsAudioEffectOpen)
			return;
		if(!DicAudioClip.ContainsKey(name))
			return;
		// Each type has its own source, so Normal, WaterWave and Stamp sounds can overlap. A new
		// clip on the same source cuts off the one before it.
		switch(type){
			case AudioEffectType.None:{
				break;
			}
			case AudioEffectType.Normal:{
				AudioEffect.clip = DicAudioClip[name];
				AudioEffect.Play();
				break;
			}
			case AudioEffectType.WaterWave:{
				audioWaterWave.clip = DicAudioClip[name];
				audioWaterWave.Play();
				break;
			}
			case AudioEffectType.Stamp:{
				audioStamp.clip = DicAudioClip[name];
				audioStamp.Play();
				break;
			}
			default:{
				break;
			}
		}
	}
	
	public static void SetBgMusicVolume(float val){
		AudioBg.volume = val;
	}
	
	public static void SetAudioEffectVolume(float val){
		AudioEffect.volume = val;
	}
	
	/// <summary>
	/// Playback goes on; only the six volumes drop to 0, and OpenMusic sets them back to 1.
	/// </summary>
	public static void CloseMusic(){
		AudioBg.volume = 0f;
		AudioEffect.volume = 0f;
		audioWaterWave.volume = 0f;
		audioStamp.volume = 0f;
		AudioLand.volume = 0f;
		AudioMove.volume = 0f;
	}
	
	public static void OpenMusic(){
		AudioBg.volume = 1f;
		AudioEffect.volume = 1f;
		audioWaterWave.volume = 1f;
		audioStamp.volume = 1f;
		AudioLand.volume = 1f;
		AudioMove.volume = 1f;
	}
	
	public static void StopAudioEffect(){
		// Each call flips the flag, so two calls turn effects back on.
		IsAudioEffectOpen = !IsAudioEffectOpen;
	}
	
	void OnDestroy(){
		DicAudioClip.Clear();
	}
}
