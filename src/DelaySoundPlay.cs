/*
 * Plays the object's AudioSource once after delayTime seconds, unless the source is disabled after
 * ButtonSound.CheckAudio runs.
 */
using UnityEngine;

public class DelaySoundPlay : MonoBehaviour {

	public float delayTime;

	void Awake(){
		enabled = true;
	}

	void Start () {
		audio.playOnAwake = false;
		ButtonSound.CheckAudio(gameObject);
		if(!audio.enabled){
			enabled = false;
		}
	}
	
	void Update () {
		delayTime -= Time.deltaTime;
		if(delayTime <= 0f){
			audio.Play();
			enabled = false;
		}
	}
}
