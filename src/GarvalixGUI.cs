/*
 * Builds a uniform GUI scale from an 800x480 layout, using the width ratio in landscape and the
 * height ratio otherwise; a 1600x960 screen gives scale 2.
 */
using UnityEngine;

public class GarvalixGUI {

	public static readonly float screenWidth = 800f;
	public static readonly float screenHeight = 480f;
	
	public static Matrix4x4 GetMyResolution() {
		
		float scaleFactorX = Screen.width / screenWidth;
		float scaleFactorY = Screen.height / screenHeight;
		
		float usedScale = (Screen.width > Screen.height) ? scaleFactorX : scaleFactorY;
		
		Vector3 guiScale = new Vector3( usedScale,  usedScale,  1);
		return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, guiScale);
	}
}
