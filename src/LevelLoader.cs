using UnityEngine;

public class LevelLoader : MonoBehaviour {

	/// <summary>
	/// Set once when loading starts, and then shows progress on screen.
	/// </summary>
	private AsyncOperation res;

	public void OnGUI() {
		if(res != null)
			GUI.Label(new Rect(10,10,200,100), "% "+res.progress);
	}

	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
		// The A key starts one additive load; this object survives it, and the component stops
		// when it is done.
		if(res == null && Input.GetKey(KeyCode.A)){
			DontDestroyOnLoad(gameObject);
			res = Application.LoadLevelAdditiveAsync("2_level_3");			
		}
		if(res != null && res.isDone){
			enabled = false;
		}
	}
}
