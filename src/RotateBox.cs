/*
 * A box that waits timeStop seconds, turns exactly 90 degrees at rotateSpeed, and then waits
 * again. A guy that touches it is attached facing out of the nearest face. CheckGlueDirection may
 * then pull the guy back toward the middle of that face through TightenGuy. A screen hit, while
 * the box is stopped, throws the guy off with GetThrowVelocity plus the box's own movement.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider),typeof(TightenGuy))]
[AddComponentMenu("Scripts/Rotate Box/Rotate Box")]
public class RotateBox:MonoBehaviour {
	enum State {
		stop,
		rotation,
	}
	
	/// <summary>
	/// Degrees per second; the sign sets which way the box turns.
	/// </summary>
	public float rotateSpeed = 1200;
	public float timeStop = 3;
	public bool rotating = true;
	/// <summary>
	/// Offset along a face, in scaled local units, beyond which an attached guy gets pulled back
	/// toward the face's centre.
	/// </summary>
	public float catchRay = 0.6f;
	public AudioClip audioIn;
	public AudioClip audioOut;
	
	private GameObject mGuy;
	private State mState;
	/// <summary>
	/// Set by the ScreenHit handler and cleared at the end of each FixedUpdate, so a tap counts
	/// only in the next physics step.
	/// </summary>
	private bool mKeyDown= false;
	private float mTimeCount;
	private float mRotate;
	/// <summary>
	/// Box position at the previous FixedUpdate, used to get the box's per-step displacement.
	/// </summary>
	private Vector3 mDMove = new Vector3();
	/// <summary>
	/// Walk direction the guy had when attached, restored when the guy is thrown sideways.
	/// </summary>
	private GuyMove.GuyWalkDirection lastWalkDir;
	
	/// <summary>
	/// Returns without playing once SilencePlease has disabled the AudioSource.
	/// </summary>
	public void PlayAudioIn(){
		if(!audio.enabled)
			return;
		audio.loop = false;
		audio.clip = audioIn;
		audio.Play();
	}
	
	public void PlayAudioOut(){
		if(!audio.enabled)
			return;
		audio.loop = false;
		audio.clip = audioOut;
		audio.Play();
	}
	
	public void	SilencePlease(){
		audio.enabled = false;
	}
	
	public void FreeGuy(){
		mGuy = null;
	}
	
	public void	PauseGame(){
		enabled = false;
	}	
	
	public void	UnPauseGame(){
		enabled = true;
	}
	
	void Awake () {
		gameObject.tag = Tags.rotateBox;
	}
	
	void Start () {
		mTimeCount = timeStop;
		mRotate = 0;
		mState = State.stop;
		mGuy = null;
		mKeyDown = false;
		
		TakeAudio();
		// Start needs an object tagged as the controller that carries ControlerPac.
		GameObject.FindWithTag(Tags.controler).GetComponent<ControlerPac>().ScreenHit += delegate {
			mKeyDown = true;
		};
		ButtonSound.CheckAudio(gameObject);
	}
	
	void TakeAudio(){
		if(audioIn == null){
			audioIn = Resources.Load("glue") as AudioClip;
		}
		if(audioOut == null){
			audioOut = Resources.Load("glue_jump") as AudioClip;
		}
		// The AudioSource added here is the one that the audio property uses in the play methods.
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
	}
	
	void FixedUpdate () {
		Vector3 deltaMove = transform.position - mDMove;
		// A throw is taken only while the box is stopped; taps during a turn are dropped.
		if(mState == State.stop && mGuy != null && mKeyDown){
			mGuy.SendMessage("DisconnectTo",GetThrowVelocity(deltaMove));
			mGuy = null;
		}
		mDMove = transform.position;
		mKeyDown = false;
	}
	
	/// <summary>
	/// Sets the guy's rigidbody velocity as a side effect before returning the throw vector. If the
	/// guy sits mostly to one side (|dir.x| &gt; 0.7), it goes sideways at 2.5 × moveSpeed with a
	/// tiny lift. Otherwise it goes straight up at jumpSpeed. The box's step displacement × 30 is
	/// then added; for example, a dM of (0.02, 0, 0) adds (0.6, 0, 0).
	/// </summary>
	Vector3 GetThrowVelocity(Vector3 dM){
		Vector3 dir = (mGuy.transform.position - transform.position).normalized;
		if(Mathf.Abs(dir.x) > 0.7f){
			mGuy.rigidbody.velocity = new Vector3(dir.x * GuyMove.moveSpeed * 2.5f,0.05f);
			
		}else {
			mGuy.rigidbody.velocity = Vector3.up * GuyJumper.jumpSpeed;
		}
		
		dir = mGuy.rigidbody.velocity;
		if(Mathf.Abs(dir.x) > 0){
			mGuy.GetComponent<GuyMove>().WalkDirection((int)lastWalkDir);
		}
		dir += dM * 30;
		return dir;
	}
	
	void Update () {
		switch(mState){
		case State.stop:
			if(rotating){
				mTimeCount -= Time.deltaTime;
				if(mTimeCount <= 0){
					mState = State.rotation;
					mRotate = 0;
				}
			}
			break;
		case State.rotation:
			// Worked example: speed 1200 at 0.02 s per frame gives 24 degrees a frame, so after
			// three frames mRotate is 72 and the fourth reaches 96. The fourth frame then turns
			// only 24 − 6 = 18 degrees, which lands exactly on 90.
			float deltaRotate = rotateSpeed * Time.deltaTime;
			mRotate += deltaRotate;	
			if(Mathf.Abs(mRotate) >= 90){
				mTimeCount = timeStop;
				mState = State.stop;
				float newRotate = Mathf.Abs(deltaRotate) - (Mathf.Abs(mRotate) - 90);
				// Only the clamped amount is turned, so the sign of rotateSpeed is applied back
				// here.
				float sign = rotateSpeed < 0 ? -1 : 1;
				transform.Rotate(0, 0, newRotate * sign);
			}else {
				transform.Rotate(0, 0, deltaRotate);
			}
			break;
		}
	}
	
	void OnCollisionEnter (Collision c) {
		// Only one guy can be held at a time.
		if(mGuy == null && c.collider.tag == Tags.guy){
			mGuy = c.collider.gameObject;
			mGuy.SendMessage("DisconnectParent");
			Transform guyTrans = mGuy.transform;
			Vector3 v = (guyTrans.position - transform.position).normalized;
			float angleLeft = Mathf.Abs(Vector3.Angle(transform.rotation * Vector3.left,v));
			float angleRight = Mathf.Abs(Vector3.Angle(transform.rotation * Vector3.right,v));
			float angleUp = Mathf.Abs(Vector3.Angle(transform.rotation * Vector3.up,v));
			float angleDown = Mathf.Abs(Vector3.Angle(transform.rotation * Vector3.down,v));
			Vector3 d = transform.rotation * Vector3.right;
			// Picks the box axis, in world space, nearest to the direction from the box centre to
			// the guy; on ties, left wins over right, right over up, and up over down.
			if(angleLeft <= angleRight && angleLeft <= angleUp && angleLeft <= angleDown){
				d = transform.rotation * Vector3.left;
			}else if(angleRight <= angleLeft && angleRight <= angleUp && angleRight <= angleDown){
				d = transform.rotation * Vector3.right;
			}else if(angleUp <= angleLeft && angleUp <= angleRight && angleUp <= angleDown){
				d = transform.rotation * Vector3.up;
			}else if(angleDown <= angleLeft && angleDown <= angleRight && angleDown <= angleUp){
				d = transform.rotation * Vector3.down;
			}
			GuyMove gm = mGuy.GetComponent<GuyMove>();
			lastWalkDir = gm.walkDirection;
			// The -90 degree turn about Z carries the guy's local up onto local right, and
			// FromToRotation then turns right onto d, so the guy's up points out of the chosen
			// face.
			guyTrans.rotation = Quaternion.FromToRotation(Vector3.right,d) * Quaternion.AngleAxis(-90,Vector3.forward);
			// The negated rotateSpeed is passed only while the box is set to rotate; otherwise 0
			// is passed.
			gm.JoinTo(transform,Animations.stuff,0,rotating ? -rotateSpeed : 0 );
			
			PlayAudioIn();
			
			CheckGlueDirection();
		}
	}
	
	void OnCollisionExit (Collision c) {
		// Plays the leave sound for any guy-tagged contact that ends, whether or not it was the
		// held guy.
		if(c.collider.tag == Tags.guy){
			PlayAudioOut();
		}
	}
	
	/// <summary>
	/// Takes the guy's localPosition, scales it by the box's lossyScale, and finds the nearest
	/// unrotated axis. For a left or right face it keeps the y offset, and for an up or down face
	/// the x offset. If that offset exceeds catchRay it becomes a unit sign; otherwise it becomes
	/// zero. For example, on the right face with y = 0.9 and catchRay = 0.6, v is (0, 1, 0) and
	/// ComeOn receives (0, -1, 0).
	/// </summary>
	void CheckGlueDirection(){
		Vector3 v = mGuy.transform.localPosition;
		v.Scale(transform.lossyScale);
		float angleLeft = Mathf.Abs(Vector3.Angle(Vector3.left,v));
		float angleRight = Mathf.Abs(Vector3.Angle(Vector3.right,v));
		float angleUp = Mathf.Abs(Vector3.Angle(Vector3.up,v));
		float angleDown = Mathf.Abs(Vector3.Angle(Vector3.down,v));
		if(angleLeft <= angleRight && angleLeft <= angleUp && angleLeft <= angleDown){
			float vylen = Mathf.Abs(v.y);
			if(vylen > catchRay){
				v.y /= vylen;
				v.x = 0;
				v.z = 0;
			}else {
				v = Vector3.zero;
			}
		}else if(angleRight <= angleLeft && angleRight <= angleUp && angleRight <= angleDown){
			float vylen = Mathf.Abs(v.y);
			if(vylen > catchRay){
				v.y /= vylen;
				v.x = 0;
				v.z = 0;
			}else {
				v = Vector3.zero;
			}
		}else if(angleUp <= angleLeft && angleUp <= angleRight && angleUp <= angleDown){
			float vxlen = Mathf.Abs(v.x);
			if(vxlen > catchRay){
				v.x /= vxlen;
				v.y = 0;
				v.z = 0;
			}else {
				v = Vector3.zero;
			}
		}else if(angleDown <= angleLeft && angleDown <= angleRight && angleDown <= angleUp){
			float vxlen = Mathf.Abs(v.x);
			if(vxlen > catchRay){
				v.x /= vxlen;
				v.y = 0;
				v.z = 0;
			}else {
				v = Vector3.zero;
			}
		}
		if(v != Vector3.zero){
			GetComponent<TightenGuy>().ComeOn(mGuy,v  * -1,catchRay);
		}
	}
}
