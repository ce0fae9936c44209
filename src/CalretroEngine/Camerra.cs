using UnityEngine;

namespace CalretroEngine {
/// <summary>
/// Follows the hero in x and y while enabled, and mutes the game music.
/// </summary>
[AddComponentMenu("Scripts/Camerra")]
public class Camerra : MonoBehaviour {

	private Transform mGuy;

	public void MusicMute(bool v){
		GameObject music = GameObject.FindWithTag(Tags.gameMusic);
		if(music != null){
			music.audio.mute = v;
		}
	}

	void LateUpdate(){
		if(mGuy == null){
			GameObject guy = GameObject.FindWithTag(Tags.guy);
			if(guy == null) return;
			mGuy = guy.transform;
		}
		Vector3 p = transform.position;
		transform.position = new Vector3(mGuy.position.x, mGuy.position.y, p.z);
	}
}
}
