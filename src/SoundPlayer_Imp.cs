/*
 * Plays the game's sound effects through static methods. These read Inspector clips from the
 * single instance stored by Initialize_AudioClips, so calling any of them before that throws,
 * since _instance is still null.
 */
using UnityEngine;

public class SoundPlayer_Imp : SoundPlayer {

	static SoundPlayer_Imp _instance;

	//for Inspector
	public AudioClip _sfx_Success;
	public AudioClip _sfx_GameOver;
	public AudioClip _sfx_Slice_01;
	public AudioClip _sfx_Slice_02;

	protected override void Initialize_AudioClips(){
		_instance = this;
	}

	public static void Play_Success( float volume = 1 ){
		PlaySound( _instance._sfx_Success, volume );
	}

	public static void Play_GameOver( float volume = 1 ){
		PlaySound( _instance._sfx_GameOver, volume );
	}

	public static void Play_Slice( float volume = 1 ){
		// Random.value lies between 0 and 1, so each slice clip plays about half the time.
		if( Random.value < 0.5f ){
			PlaySound( _instance._sfx_Slice_01, volume );
		}else{
			PlaySound( _instance._sfx_Slice_02, volume );
		}
	}
}
