/*
 * Shows the first and last underscore-separated parts of the loaded scene name, so 1_level_4
 * becomes 1 - 4.
 */
using UnityEngine;

using UnityEngine.UI;

public class LevelNumberGui : MonoBehaviour {

	public void Start(){
		string[] p = Application.loadedLevelName.Split('_');
		GetComponent<Text>().text = string.Format("{0} - {1}", p[0], p[p.Length-1]);
	}
}
