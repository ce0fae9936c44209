/*
 * Moves its object along x, y or both, either back and forth on a straight line (lineMove) or on a
 * cosine oscillation about a shifted centre. Start derives the centre, velocity and turn distance
 * from speed and dystans, and Update applies them once sleepTime has run out. PauseGame and
 * UnPauseGame stop and resume Update. GetCurrentSpeed returns the last cosine offset rather than a
 * velocity, and stays zero in line mode.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Line mover")]
public class LineMover : MonoBehaviour {

	public enum DirectMove : int{
		horizontal,
		vertical,
		both
	}

	public DirectMove direct;
	public float speed;
	public float dystans;
	public float sleepTime;
	public bool lineMove;
	private Vector3 mFirstPosition;
	private Vector3 mStartPosition;
	private float mAlfa;
	private Vector3 mCurrentSpeed;
	private Vector3 mLineMove;
	private Transform mTransform;
	private Vector3 mLineStartPos;
	private float mLineDystans;
	private static readonly float toRadians = 0.017453292f;

	public	Vector3 GetCurrentSpeed(){
		return mCurrentSpeed;
	}

	public void PauseGame(){
		enabled = false;
	}

	public void UnPauseGame(){
		enabled = true;
	}

	void Start () {
		mTransform = transform;
		mStartPosition = transform.position;
		mFirstPosition = transform.position;
		mLineStartPos = mTransform.position;
		if(lineMove){
			// The per-axis velocity is dystans / speed, so dystans 4 and speed 2 give 2 units per
			// second; with both axes the movement is diagonal.
			float t = dystans / speed;
			if(direct == DirectMove.vertical){
				mLineMove = new Vector3(0f, t, 0f);
			}
			else if(direct == DirectMove.horizontal){
				mLineMove = new Vector3(t, 0f, 0f);
			}
			else{
				mLineMove = new Vector3(t, t, 0f);
			}

			// The distance test measures from a point half of dystans away in the speed's sign;
			// start x 0, dystans 4 and positive speed put it at x 2 with mLineDystans 2, so the
			// object sweeps x 0 to 4.
			t = speed > 0f ? 0.5f : -0.5f;
			float r = dystans * t;
			mLineStartPos.x = mLineStartPos.x + 
							((direct == DirectMove.horizontal || direct == DirectMove.both) ? r : 0f);
			mLineStartPos.y = mLineStartPos.y + 
							((direct == DirectMove.vertical || direct == DirectMove.both) ? r : 0f);
			
			mLineDystans = (mStartPosition - mLineStartPos).magnitude;
		}
		else{
			// Positive speed starts the phase at 180 degrees, where cos is -1, so in either sign
			// the object begins exactly at its placed position.
			if(speed > 0f) mAlfa += 180f;
			// Halved into an amplitude, so the full swing equals the editor value: dystans 4
			// swings 4 units around a centre 2 away from the start.
			dystans *= 0.5f;
		}

		// The cosine centre sits one amplitude from the start in the speed's sign.
		float step = speed > 0f ? 1f : -1f;
		float dist = dystans * step;
		mFirstPosition.x = mFirstPosition.x + 
							((direct == DirectMove.horizontal || direct == DirectMove.both) ? dist : 0f);
		mFirstPosition.y = mFirstPosition.y + 
							((direct == DirectMove.vertical || direct == DirectMove.both) ? dist : 0f);	
	}
	
	void Update () {
		// Counted down only while Update runs, so pausing also holds the sleep.
		if(sleepTime > 0f){
			sleepTime -= Time.deltaTime;
			return;
		}

		if(lineMove){
			mTransform.Translate(mLineMove * Time.deltaTime, Space.World);
			float curentDystans = (mTransform.position - mLineStartPos).magnitude;
			// Flips at the far point; later flips come from the distance to that point, so the
			// range is not symmetric about the start. Only a move away from that point flips, so a
			// long frame's overshoot is walked back.
			if(curentDystans >= mLineDystans && Vector3.Dot(mLineMove, mTransform.position - mLineStartPos) > 0f){
				mLineMove = mLineMove * -1f;
			}
		}
		else{
		
			float y = Mathf.Cos(toRadians * mAlfa) * dystans;
	 		Vector3 n = new Vector3( 
							(direct == DirectMove.horizontal || direct == DirectMove.both) ? y : 0f,
							(direct == DirectMove.vertical || direct == DirectMove.both) ? y : 0f,
								0f);
			Vector3 v = mFirstPosition + n;
			mCurrentSpeed = n;
			transform.position = v;
		
			// speed is in degrees per second; speed 90 completes a cycle in 4 seconds.
			mAlfa += speed * Time.deltaTime;
			// Wrapping keeps the phase within about ±360 degrees.
			if(mAlfa > 360f) mAlfa -= 360f;
			else if(mAlfa < -360f) mAlfa += 360f;
		}
	}
}
