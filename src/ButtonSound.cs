using UnityEngine;

public class ButtonSound {
	public static readonly string SOUND_PREFF_KEY = "soundPreffKey";

	/// <summary>
	/// Switches the object's audio on or off after the player's sound setting; sound is on while it was never set.
	/// </summary>
	public static void CheckAudio(GameObject g){
		if(g == null || g.audio == null){
			return;
		}
		g.audio.enabled = PlayerPrefs.GetInt(SOUND_PREFF_KEY, 1) == 1;
	}
}
