/*
 * Gives its required AudioSource one switch: SilencePlease disables it.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Track")]
[RequireComponent(typeof(AudioSource))]
public class Track : MonoBehaviour {

	public void SilencePlease(){
		audio.enabled = false;
	}
}
