/*
 * Counts offsetTime down each frame, then plays the attached legacy animation once; if that
 * animation already plays automatically, the countdown is disabled.
 */
using UnityEngine;

public class AnimatorOffsetPlay : MonoBehaviour {

	public float offsetTime = 2f;

	// Use this for initialization
	public void Start () {
		if(animation && animation.playAutomatically){
			enabled = false;
		}
	}
	
	public void Update () {
		offsetTime -= Time.deltaTime;
		if(offsetTime <= 0f){
			enabled = false;
			if(animation){
				animation.Play();
			}
		}
	}
}
