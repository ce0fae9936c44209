/*
 * Wall that catches the guy on collision, holds him through GuyMove.JoinTo, and on the next
 * ScreenHit tap launches him away with a wall-jump. CheckCollisionDirection, also reachable
 * through IsGoodSide, rejects contacts that are off angle, outside the edge offsets, or on a side
 * the direction field forbids. Start must run before any collision, because it builds the edge
 * offsets, adds the AudioSource and subscribes to the controller.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Glue Wall")]
[RequireComponent(typeof(BoxCollider))]
public class GlueWall : MonoBehaviour {

	public enum Direction : int{
		both,
		left,
		right
	}

	public Direction direction;
	
	public AudioClip audioIn,audioOut;

	private GameObject mGuy;
	private bool mKeyDown;
	private Vector3 mCollisionVector;
	private BoxCollider mBoxCollider;
	private Vector3 mLeftColl,mRightColl;

	/// <summary>
	/// A normal with negative x must be within 20 degrees of Vector3.left, must not be barred by
	/// direction left, and needs c.x at least the right offset minus 0.05; x zero or above mirrors
	/// this with the left side. With the wall at x 0 and size x 2, cRight is 0.8, so a contact at
	/// 0.7 fails and one at 0.8 passes.
	/// </summary>
	public static bool CheckCollisionDirection(GameObject g, Vector3 c, Vector3 collVector, Vector3 cLeft, Vector3 cRight, Direction collDir){

		if(collVector.x < 0f){
			Vector3 c2 = g.transform.position + cRight;
			float angle = Mathf.Abs(Vector3.Angle(collVector, Vector3.left));
		
			if(angle > 20f || c.x < c2.x-0.05f ||
				collDir == Direction.left)
				return false;
		}
		else{
			Vector3 c2 = g.transform.position + cLeft;
			float angle = Mathf.Abs(Vector3.Angle(collVector, Vector3.right));
		
			if(angle > 20f || c.x > c2.x+0.05f ||
				collDir == Direction.right)
				return false;
		}
		return true;
	}

	public	void PlayAudioIn(){
		if(!audio.enabled) return;
		audio.loop = false;
		audio.clip = audioIn;
		audio.Play();
	}
	
	public	void PlayAudioOut(){
		if(!audio.enabled) return;
		audio.loop = false;
		audio.clip = audioOut;
		audio.Play();
	}

	public	void SilencePlease(){
		audio.enabled = false;
	}
	
	public	void FreeGuy(){
		mGuy = null;
	}

	public	bool IsGoodSide(Vector3 c, Vector3 n){
		return CheckCollisionDirection(gameObject, c, n, mLeftColl, mRightColl, direction);
	}

	void Awake () {
		gameObject.tag = Tags.glueWall;
	}
	
	void Start () {
		mGuy = null;
		mKeyDown = false;
		TakeAudio();
		CalculateVectorCollision();
		// The handler only sets a flag; FixedUpdate reads it, so a tap takes effect on the next
		// physics step.
		GameObject.FindWithTag(Tags.controler).GetComponent<ControlerPac>().ScreenHit += 
							delegate() { mKeyDown = true; };
		ButtonSound.CheckAudio(gameObject);
	}

	void CalculateVectorCollision(){
		mBoxCollider = collider as BoxCollider;
		// Offsets are 40 percent of the box's local width, not scaled by the transform; a size x
		// of 2 gives 0.8 each way.
		mLeftColl = Vector3.left * mBoxCollider.size.x * 0.4f;
		mRightColl = Vector3.right * mBoxCollider.size.x * 0.4f;
	}

	void TakeAudio(){
		if(audioIn == null)
			audioIn = Resources.Load("glue_wall") as AudioClip;
		if(audioOut == null)
			audioOut = Resources.Load("glue_jump") as AudioClip;
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
	}
		
	void FixedUpdate () {
		if(mGuy != null && mKeyDown){
			// Becomes a unit x opposite the stored normal's sign, so the launch goes away from the
			// wall; a normal x of -0.9 gives +1.
			mCollisionVector.x = mCollisionVector.x < 0f ? 1f : -1f;
			GameObject guy = mGuy;
			guy.SendMessage("DisconnectTo",
				new Vector3( GuyMove.moveSpeed*1.2f*mCollisionVector.x, GuyJumper.jumpSpeed));
			guy.SendMessage("PlayAnimation", Animations.wallJump);
			PlayAudioOut();
			mGuy = null;
		}
		// Cleared every physics step, so a tap with no guy held is discarded.
		mKeyDown = false;
	}

	void OnCollisionEnter(Collision c){
		if(c.collider.tag == Tags.guy && mGuy == null){

			mCollisionVector = c.contacts[0].normal;
			mGuy = c.collider.gameObject;
			// Sent before the side check, so even a rejected contact detaches the guy from any
			// parent.
			mGuy.SendMessage("DisconnectParent");
			if(!CheckCollisionDirection(gameObject, 
				c.contacts[0].point, mCollisionVector, mLeftColl, mRightColl, direction)){
				mGuy = null;
				return;
			}

			if(!mGuy.GetComponent<GuyMove>().enabled){
				mGuy.GetComponent<GuyMove>().JoinTo(transform, Animations.wall,
							mCollisionVector.x, 0f);
				PlayAudioIn();
			}
			else{
				mGuy = null;
			}
		}
	}
}
