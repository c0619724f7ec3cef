using UnityEngine;

/// <summary>
/// Plays one-shot sounds through the AudioSource beside the scene's SoundPlayer, while the sound
/// setting is on.
/// </summary>
public abstract class SoundPlayer : MonoBehaviour {

	static AudioSource _audioSource;

	public static void Initialize(){
		SoundPlayer player = FindObjectOfType<SoundPlayer>();
		_audioSource = player.GetComponent<AudioSource>();

		player.Initialize_AudioClips();
	}

	protected abstract void Initialize_AudioClips();

	protected static void PlaySound( AudioClip clip, float volume ){
		if( UserData._OnSound ){
			_audioSource.PlayOneShot( clip, volume );
		}
	}
}
