/*
 * A wall the guy sticks to and slides down. A guy without a parent that hits a side accepted by
 * GlueWall.CheckCollisionDirection, while its GuyMove is disabled, is joined with the wall
 * animation. Each physics step then forces a steady downward slide. A screen hit jumps the guy
 * away from the wall. Losing contact while still held pushes the guy off sideways at moveSpeed.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Scripts/Slide Wall")]
public class SlideWall:MonoBehaviour {
	public static readonly float slideSpeed = 1.5f;
	
	public AudioClip audioIn;
	public AudioClip audioOut;
	
	GameObject mGuy;
	bool mKeyDown;
	/// <summary>
	/// Normal of the first contact when the guy attached; its x sign tells which side the guy is
	/// on.
	/// </summary>
	Vector3	mCollisionVector;
	BoxCollider mBoxCollider;
	Vector3 mLeftColl;
	Vector3 mRightColl;
	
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
	
	/// <summary>
	/// Checks against the normal stored at the last attach rather than a fresh one.
	/// </summary>
	public bool	IsGoodSide(Vector3 c,Vector3 n){
		return GlueWall.CheckCollisionDirection(gameObject,
			c,
			mCollisionVector,
			mLeftColl,
			mRightColl,
			GlueWall.Direction.both);
	}
	
	public void	PauseGame(){
		enabled = false;
	}	
	
	public void	UnPauseGame(){
		enabled = true;
	}
	
	void Awake () {
		gameObject.tag = Tags.slideWall;
	}
	
	void Start () {
		mGuy = null;
		mKeyDown = false;
		TakeAudio();
		CalculateVectorCollision();
		GameObject.FindWithTag(Tags.controler).GetComponent<ControlerPac>().ScreenHit += delegate {
			mKeyDown = true;
		};
		ButtonSound.CheckAudio(gameObject);
	}
	
	void TakeAudio(){
		if(audioIn == null){
			audioIn = Resources.Load("glue_wall") as AudioClip;
		}
		if(audioOut == null){
			audioOut = Resources.Load("glue_jump") as AudioClip;
		}
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
	}
	
	void CalculateVectorCollision(){
		mBoxCollider = (BoxCollider)collider;
		// The side points lie 40% of the collider's width left and right of centre, in local
		// units.
		mLeftColl = Vector3.left * mBoxCollider.size.x * 0.4f;
		mRightColl = Vector3.right * mBoxCollider.size.x * 0.4f;
	}
	
	void FixedUpdate () {
		if(mGuy != null){
			
			// Overwriting velocity every physics step holds the slide at slideSpeed regardless of
			// gravity.
			mGuy.rigidbody.velocity = Vector3.down * slideSpeed;
			if(mKeyDown){
				// Snapping x to ±1 makes the jump speed independent of the normal's tilt; for
				// example, x = -0.3 becomes -1, giving a horizontal speed of +1.2 × moveSpeed.
				mCollisionVector.x = mCollisionVector.x < 0 ? -1 : 1;
				
				GameObject g = mGuy;
				g.SendMessage("DisconnectTo",new Vector3(GuyMove.moveSpeed * 1.2f * (-1 *mCollisionVector.x  ),
					GuyJumper.jumpSpeed));
				g.SendMessage("PlayAnimation",Animations.wallJump);
				PlayAudioOut();
				mGuy = null;
			}
				
		}
		mKeyDown = false;
	}
	
	void OnCollisionEnter (Collision c) {
		// Only a guy with no parent can attach, and only when no guy is already held.
		if(mGuy == null && c.collider.tag == Tags.guy && c.gameObject.transform.parent == null){
			mCollisionVector = c.contacts[0].normal;
			mGuy = c.collider.gameObject;
			mGuy.SendMessage("DisconnectParent");
			if(!GlueWall.CheckCollisionDirection(gameObject,c.contacts[0].point,mCollisionVector,
				mLeftColl,
				mRightColl,
				GlueWall.Direction.both)){
				mGuy = null;
				return;
			}
			// Attaches only while the guy's GuyMove is disabled; otherwise the guy is released at
			// once.
			if(mGuy.GetComponent<GuyMove>().enabled == false){
				mGuy.GetComponent<GuyMove>().JoinTo(transform,Animations.wall,mCollisionVector.x,0);
				PlayAudioIn();
			}else {
				mGuy = null;
			}
		}
	}
	
	void OnCollisionExit (Collision c) {
		// Comparing with the held guy means an exit after a jump, when mGuy is already null, sends
		// no second push.
		if(mGuy == c.gameObject){
			PlayAudioOut();
			mGuy.SendMessage("DisconnectTo",
				(mCollisionVector.x < 0 ? Vector3.right : Vector3.left) * GuyMove.moveSpeed);
		}
	}
}
