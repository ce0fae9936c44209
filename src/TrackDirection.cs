using UnityEngine;

/// <summary>
/// Trigger child of a MovingPlat: tells whether the hero is on its track.
/// </summary>
[AddComponentMenu("Scripts/Track Direction")]
[RequireComponent(typeof(BoxCollider))]
public class TrackDirection : MonoBehaviour {

	public bool guyIsOnTrack;

	void Awake(){
		gameObject.tag = Tags.trackDirection;
		collider.isTrigger = true;
	}

	void OnTriggerEnter(Collider c){
		if(c.tag == Tags.guy){
			guyIsOnTrack = true;
		}
	}

	void OnTriggerExit(Collider c){
		if(c.tag == Tags.guy){
			guyIsOnTrack = false;
		}
	}
}
