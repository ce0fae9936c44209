using UnityEngine;
using Calretro.Game;

/// <summary>
/// Overlay shown with the continue window: its camera and children show for showTime seconds.
/// </summary>
[AddComponentMenu("GUI/Camera new GUI")]
[RequireComponent(typeof(Camera))]
public class Camera_newGUI : SingleTemp<Camera_newGUI> {

	public float showTime = 2f;

	public bool isShow { get; private set; }

	public void OnShow(){
		isShow = true;
		ShowOverlay(true);
		Invoke("OnHide", showTime);
	}

	void OnHide(){
		isShow = false;
		ShowOverlay(false);
	}

	void ShowOverlay(bool v){
		camera.enabled = v;
		foreach(Transform t in transform){
			t.gameObject.SetActive(v);
		}
	}

	void Start(){
		ShowOverlay(false);
	}
}
