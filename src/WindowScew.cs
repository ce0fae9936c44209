/*
 * Saves per-scene screw progress and level unlock state in PlayerPrefs, and reads the stored screw
 * counts back. Start records the scene name and its saved count, and SaveScrewStatus needs both
 * before it runs.
 */
using UnityEngine;
using System;

[AddComponentMenu("GUI/Window Scew")]
public class WindowScew : MonoBehaviour {
	public bool endLevel;
	public string nextSceneName = string.Empty;
	public int nextZongeGroup;
	
	private readonly string sceneKeyValue = "{0}-{1}";
	private string mSceneName;
	private int mLastScewCount;
	
	public void SaveScrewStatus ()
	{
		//save status current scene:
		if (Screw.screwCount > mLastScewCount) {
			// Stored as the total and the collected count joined by a dash, and written only when
			// this run collected more than was saved.
			PlayerPrefs.SetString (mSceneName, string.Format (sceneKeyValue, Screw.screwAllScene, Screw.screwCount));
		}
		//save all scene
		//buttonUnlocked0-1

		string key = ZoneGroup.buttonUnlocked + mSceneName.Substring(0, 7);

		// Requires a scene name of at least nine characters whose ninth character is a digit; a
		// digit 3 gives level 4, which is kept only if it is higher than the stored value.
		int level = int.Parse(mSceneName.Substring(8, 1)) + 1;
		int status = PlayerPrefs.GetInt(key, 0);
		if(status < level){
			PlayerPrefs.SetInt(key, level);
		}

		if (endLevel)
		{
			//сохраняем выбраную группу
			//buttonUnlocked{0}-{1}
			PlayerPrefs.SetInt (ZoneMover.lastZoneSelected, nextZongeGroup);

			string nextLevelName = ZoneGroup.buttonUnlocked + nextSceneName;
			int nextStatusStar = PlayerPrefs.GetInt(nextLevelName, 0);
			if(nextStatusStar < 1){
				PlayerPrefs.SetInt(nextLevelName, 1);
			}
		}
	}
	
	public static int GetScrewStatus (string levelName)
	{
		string l = PlayerPrefs.GetString (levelName);
		string[] s = l.Split ('-');
		int scewCount = 0;
		// A missing key yields an empty string, which splits into one part, so the count stays 0.
		if (s.Length > 1)
			scewCount = int.Parse (s [1]);

		return scewCount;
	}
	
	public static string[] GetScrewStatusAll (string levelName)
	{
		string l = PlayerPrefs.GetString (levelName, string.Empty);
		return l.Split ('-');
	}
	
	void OnDrawGizmos() {
		Vector3 screen = transform.position;

		Gizmos.color = Color.red;
		Gizmos.DrawLine (screen + Vector3.left * 0.5f, screen + Vector3.right * 0.5f);
		Gizmos.DrawLine (screen + Vector3.up * 0.5f, screen + Vector3.down * 0.5f);
		Gizmos.DrawLine (screen + Vector3.forward * 0.5f, screen + Vector3.back * 0.5f);
	}

	void Awake() {
		tag = Tags.windowScrew;
	}

	void Start() {
		mSceneName = Application.loadedLevelName;
		mLastScewCount = GetScrewStatus(mSceneName);
	}
}
