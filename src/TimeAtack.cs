/*
 * Counts elapsed play time while not paused and draws it as minutes and seconds in the scaled
 * 800x480 layout. Awake tags the object so that windows can find it and call PauseGame.
 */
using UnityEngine;

public class TimeAtack : MonoBehaviour {
	public static readonly string BEST_TIME_PREFF_KEY = "bestTimePreffKey";

	public GUISkin skin;
	public Rect positionCurrentTime;
	public Rect positionBestTime;
	public Font font;
	public float startWaitTime = 0f;
	
	private float time;
	private float bestTime;
	private bool paused;
	
	public void PauseGame(){
		paused = true;
	}
	
	public void UnPauseGame(){
		paused = false;
	}
	
	public void NextLevel(){

		// bestTime defaults to 100000 when nothing is stored, so the first finished run is saved.
		if(bestTime > time) {
			PlayerPrefs.SetFloat (BEST_TIME_PREFF_KEY, time);
		}
	}
		
	void OnGUI ()
	{
		GUISkin skin1 = GUI.skin;
		Matrix4x4 matrix = GUI.matrix;

		GUI.skin = skin;
		GUI.matrix = GarvalixGUI.GetMyResolution();
		GUI.depth = 18;

		Font _skinFont = GUI.skin.label.font;
		GUI.skin.label.font = font;

		GUI.color = Color.white;
		// For a time of 125.7 this shows 02:05.
		GUI.Label (positionCurrentTime, string.Format("{0:00}:{1:00}", Mathf.Floor(time/60), Mathf.Floor(time % 60)));
		GUI.skin.label.font = _skinFont;

		GUI.skin = skin1;
		GUI.matrix = matrix;
	}
	void OnDrawGizmos(){
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(transform.position, new Vector3(1f, 1f, 1f));
	}

	void Awake() {
		tag = Tags.guiTimeAtack;
	}

	void Start() {
		time = 0f;
		bestTime = PlayerPrefs.GetFloat(BEST_TIME_PREFF_KEY, 100000f);

		if(startWaitTime > 0f){
			paused = true;
			// Holds the timer for startWaitTime seconds, after which UnPauseGame resumes it.
			Invoke("UnPauseGame", startWaitTime);
		}
	}
	void Update() {
		if(paused){
			return;
		}

		time += Time.deltaTime;
	}
}
