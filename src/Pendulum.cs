/*
 * Moves this object's children around its position like a pendulum or a spinner. Start records
 * each child's distance and start point. Each LateUpdate places every child at that same distance
 * from the pivot, along its starting direction rotated about Z. In rotation mode the children spin
 * at `angle` degrees per second. Otherwise they swing between -angle and +angle on a sine phase
 * that advances at mSpeed.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Control/Pendulum")]
public class Pendulum:MonoBehaviour {
	private class ChildRays {
		public float ray;
		public Vector3 firstPos;
		public Transform transform;
		
		public ChildRays(float r,Vector3 fp,Transform t){
			ray = r;
			firstPos = fp;
			transform = t;
		}
	}
	
	public bool rotation;
	public float angle;
	public bool linearMove;
	public float speedToPendulum =1;
	private float mDAngle;
	private float mSpeed;
	private Quaternion mFromAngle;
	private Quaternion mToAngle;
	private List<ChildRays> mChildRays = new List<ChildRays>();
	private List<Vector3> mChildFirstPos = new List<Vector3>();
	
	public void	PauseGame(){
		enabled = false;
	}	
	
	public void	UnPauseGame(){
		enabled = true;
	}
	
	void Start () {
		gameObject.tag = Tags.unsigned;
		mDAngle = 0;
		mFromAngle = Quaternion.Euler(0, 0, -angle);
		mToAngle = Quaternion.Euler(0, 0, angle);
		// The phase covers 360 degrees per cycle, so one cycle lasts speedToPendulum * 4 seconds;
		// for example, speedToPendulum = 1 gives 90 degrees per second, which is a 4-second swing.
		mSpeed = 360 / (speedToPendulum * 4);
		mChildFirstPos.Clear();
		mChildRays.Clear();
		Vector3 v = transform.position;
		// Only direct children are enumerated, and they are captured once, so children added later
		// do not move.
		foreach(Transform t in transform){
			mChildRays.Add(new ChildRays((t.position - v).magnitude,t.position,t));
			mChildFirstPos.Add(t.position - v);
		}
	}
	
	void LateUpdate () {
		if(rotation){
			Quaternion q = Quaternion.Euler(0, 0, mDAngle);
			Vector3 vp = transform.position;
			foreach(ChildRays cr in mChildRays){
				Vector3 v = cr.firstPos - vp;
				// Normalizing and then multiplying by the stored ray keeps each child at its Start
				// distance, even if the pivot has moved since then.
				v = q * v.normalized * cr.ray;
				cr.transform.position = vp + v;
			}
			mDAngle += angle * Time.deltaTime;
			// Wrapping keeps mDAngle inside (-360, 360), so it never grows without bound.
			if(mDAngle > 360){
				mDAngle -= 360;
			}else if(mDAngle < -360){
				mDAngle += 360;
			}
		}else {
			// Deg2Rad converts degrees to radians, so t runs 0..1 and back as mDAngle goes
			// through 360.
			float t = (1 + Mathf.Sin(Mathf.Deg2Rad * mDAngle))/2;
			// At t = 0.5 (phase 0 or 180) the blend of -angle and +angle is no rotation, which
			// puts each child back on its starting direction.
			Quaternion q = Quaternion.Lerp(mFromAngle,mToAngle,t);
			Vector3 vp = transform.position;
			foreach(ChildRays cr in mChildRays){
				Vector3 v = cr.firstPos - vp;
				v = q * v.normalized * cr.ray;
				cr.transform.position = vp + v;
			}
			
			mDAngle += mSpeed * Time.deltaTime;
			if(mDAngle > 360){
				mDAngle -= 360;
			}else if(mDAngle < -360){
				mDAngle += 360;
			}
		}
	}
}
