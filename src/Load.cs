/*
 * Survives scene loads, waits two seconds, loads menu_main, then destroys itself one second after
 * that scene has finished loading.
 */
using UnityEngine;
using System.Collections;

public class Load : MonoBehaviour {

	// Use this for initialization
	public IEnumerator Start () {
		DontDestroyOnLoad(gameObject);
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("menu_main");
	}

	public	void LateUpdate(){
		if(!Application.isLoadingLevel && Application.loadedLevelName == "menu_main"){
			Destroy(gameObject, 1f);
			enabled = false;
		}
	}
}
