/*
 * Produces the same spin or sine swing as Pendulum, but writes the result into this object's own
 * localRotation, so its children follow through the hierarchy. In rotation mode the Z angle grows
 * by `angle` degrees per second. Otherwise the rotation is blended between -angle and +angle at a
 * phase speed of 360 / (speedToPendulum * 4).
 */
using UnityEngine;
using System.Collections.Generic;
 
[AddComponentMenu("Scripts/Control/PendulumTransformRot")]
public class PendulumTransformRot:MonoBehaviour {
	public bool rotation;
	public float angle;
	public bool linearMove;
	public float speedToPendulum =1;
	private float mDAngle;
	private float mSpeed;
	private Quaternion mFromAngle;
	private Quaternion mToAngle;
	private List<Vector3> mChildFirstPos = new List<Vector3>();
	
	public void	PauseGame(){
		enabled = false;
	}	
	
	public void	UnPauseGame(){
		enabled = true;
	}
	
	void Start () {
		mDAngle = 0;
		mFromAngle = Quaternion.Euler(0, 0, -angle);
		mToAngle = Quaternion.Euler(0, 0, angle);
		mSpeed = 360 / (speedToPendulum * 4);
		mChildFirstPos.Clear();
		Vector3 v = transform.position;
		foreach(Transform t in transform){
			mChildFirstPos.Add(v - t.position);
		}
	}
	
	void LateUpdate () {
		if(rotation){
			Quaternion q = Quaternion.Euler(0, 0, mDAngle);
			// Setting localRotation outright replaces any rotation set elsewhere on every frame.
			transform.localRotation = q;
			mDAngle += angle * Time.deltaTime;
			if(mDAngle > 360){
				mDAngle -= 360;
			}else if(mDAngle < -360){
				mDAngle += 360;
			}
		}else {
			// The sine of the phase, mapped to 0..1, sets the blend point: phase 90 gives +angle
			// and phase 270 gives -angle.
			float t = (1 + Mathf.Sin(Mathf.Deg2Rad * mDAngle))/2;
			Quaternion q = Quaternion.Lerp(mFromAngle,mToAngle,t);
			transform.localRotation = q;
			
			mDAngle += mSpeed * Time.deltaTime;
			if(mDAngle > 360){
				mDAngle -= 360;
			}else if(mDAngle < -360){
				mDAngle += 360;
			}
		}
	}
}
