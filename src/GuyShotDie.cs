using UnityEngine;

/// <summary>
/// The effect of the hero's death by a shot, played where he stands.
/// </summary>
[AddComponentMenu("Scripts/Guy/Guy Shot Die")]
[RequireComponent(typeof(ParticleSystem))]
public class GuyShotDie : MonoBehaviour {

	public void ShotDie(){
		transform.position = GameObject.FindWithTag(Tags.guy).transform.position;
		GetComponent<ParticleSystem>().Play();
	}

	void Awake(){
		gameObject.tag = Tags.shotDie;
	}
}
