/*
 * Holds the scene's screw total for Screw and zeroes the collected count on Start.
 */
using UnityEngine;

public class ScrewCount:MonoBehaviour {
	public int count = 30;
	
	public void	Start () {
		Screw.ClearStart();
	}
}
