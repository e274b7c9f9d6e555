using UnityEngine;

/// <summary>
/// The scene's sounds, on the object tagged "SoundManager": 0 level complete, 2 belt, 3 arm and
/// intro, 4 weld, 7 dryer, 8 task done, and the button click.
/// </summary>
public class SoundManager : MonoBehaviour {
	public AudioSource[] sounds;
	public AudioSource clickSound;

	/// <summary>
	/// Callers play some sounds every frame, so a sound already playing is left to go on.
	/// </summary>
	public void playSound(int val){
		if(!sounds[val].isPlaying){
			sounds[val].Play();
		}
	}

	public void StopSound(int val){
		sounds[val].Stop();
	}

	public void MuteSound(bool val){
		for(int i=0;i<sounds.Length;i++){
			sounds[i].mute = val;
		}
		clickSound.mute = val;
	}

	public void ButtonClickSound(){
		clickSound.Play();
	}
}
