using UnityEngine;

/// <summary>
/// The hero's own sounds, played on his AudioSource while sound is on.
/// </summary>
[AddComponentMenu("Scripts/Guy/Guy Sound")]
[RequireComponent(typeof(AudioSource))]
public class GuySound : MonoBehaviour {
	public AudioClip soundCollect;
	public AudioClip soundDieEnergy;
	public AudioClip soundDieJelly;

	public void PlayCollect(){
		PlaySound(soundCollect);
	}

	public void PlayDieEnergy(){
		PlaySound(soundDieEnergy);
	}

	public void PlayDieJelly(){
		PlaySound(soundDieJelly);
	}

	void PlaySound(AudioClip clip){
		ButtonSound.CheckAudio(gameObject);
		if(!audio.enabled) return;
		audio.loop = false;
		audio.clip = clip;
		audio.Play();
	}

	void Awake(){
		audio.playOnAwake = false;
	}
}
