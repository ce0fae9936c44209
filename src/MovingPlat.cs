/*
 * Platform that parents the guy to itself on collision while its TrackDirection child reports him
 * on the track, so he rides along. It unparents him on collision exit or through FreeGuy.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Moving Plat")]
[RequireComponent(typeof(BoxCollider))]
public class MovingPlat : MonoBehaviour {

	private GameObject mGuy;
	private TrackDirection mTrack;

	public	void FreeGuy(){
		// Unparents only while he is still parented here, so a parent set elsewhere in the
		// meantime is kept.
		if(mGuy != null && mGuy.transform.parent == transform) 
			mGuy.transform.parent = null;
		mGuy = null;
	}

	void Awake () {
		gameObject.tag = Tags.movingPlat;
	}
	
	void Start () {
		mGuy = null;	

		foreach(Transform child in transform){
			if(child.tag == Tags.trackDirection){
				mTrack = child.gameObject.GetComponent<TrackDirection>();
				break;
			}
		}
	}

	void OnCollisionEnter(Collision c){
		if(mGuy == null && c.collider.tag == Tags.guy && mTrack.guyIsOnTrack){
			mGuy = c.gameObject;
			mGuy.transform.parent = transform;
		}
	}

	void OnCollisionExit(Collision c){
		if(mGuy != null && mGuy == c.gameObject){
			mGuy.transform.parent = null;
			mGuy = null;
		}
	}
}
