/*
 * Trigger that, on the guy-tagged object's first entry only, sends NextLevel to it and to any
 * time-attack GUI object.
 */
using UnityEngine;

public class Exiter : MonoBehaviour {

	private bool mLock;

	void Awake () {
		collider.isTrigger = true;
		mLock = false;
	}

	void OnTriggerEnter(Collider c){
		if(!mLock && c.tag == Tags.guy){
			mLock = true;
			c.gameObject.SendMessage("NextLevel");
			GameObject gui = GameObject.FindWithTag(Tags.guiTimeAtack);
			if(gui != null){
				gui.SendMessage("NextLevel");
			}
		}
	}
	
}
