/*
 * A sphere that spins at a speed mapped from rotationSpeed, catches the guy facing outward, and
 * launches it on a screen hit. The launch is radial at 1.15 × jumpSpeed, plus a sideways roll in
 * the spin direction, all scaled by 0.75. After a launch, mWaitLittle blocks catching for about
 * 0.01 s, so the leaving guy is not grabbed again.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[AddComponentMenu("Scripts/Spiral")]
public class Spiral:MonoBehaviour {
	public static readonly float speedMax = 320;
	public static readonly float speedMin = 100;
	public static readonly float jump = 2.5f;
	public static readonly float rotationDrag = 0.06f;
	
	public float rotationSpeed;
	public bool activeRotate=true;
	public AudioClip audioIn;
	public AudioClip audioOut;
	
	GameObject mGuy;
	Transform  mGuyTransform;
	Vector3  mRadiusPosition;
	float mRotSpeed;
	float mWaitLittle;
	bool mKeyDown;
	
	public void FreeGuy(){
		mGuy = null;
		mGuyTransform = null;
	}
	
	public void	SilencePlease(){
		audio.enabled = false;
	}
	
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
	
	public void	PauseGame(){
		enabled = false;
	}	
	
	public void	UnPauseGame(){
		enabled = true;
	}
	
	void Awake () {
		gameObject.tag = Tags.spiral;
	}
	
	void Start () {
		mGuy = null;
		mGuyTransform = null;
		mWaitLittle = 0;
		mKeyDown = false;
		TakeAudio();
		mRotSpeed = CalculateRotationSpeed();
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
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
	}
	
	/// <summary>
	/// Clamps rotationSpeed to [-1, 1], which also writes back the public field. The magnitude maps
	/// linearly from speedMin to speedMax and the sign is kept. For example, 0.5 gives 100 + 220 ×
	/// 0.5 = 210 degrees per second, and -0.5 gives -210. A value of 0 gives +100.
	/// </summary>
	float CalculateRotationSpeed(){
		if(rotationSpeed > 1){
			rotationSpeed = 1;
		}else if(rotationSpeed < -1){
			rotationSpeed = -1;
		}
		float movement = Mathf.Abs(rotationSpeed);
		float speedDlt = (speedMax - speedMin) * movement;
		float sign = rotationSpeed != 0 ? rotationSpeed/movement : 1;
		return (speedMin + speedDlt) * sign;
	}
	
	void FixedUpdate () {
		if(mGuy != null && mKeyDown){
			Vector3 velocity = (mGuyTransform.position - transform.position).normalized * (GuyJumper.jumpSpeed * 1.15f);
			// Turns the launch direction 90 degrees toward the spin and scales it by |mRotSpeed| ×
			// 0.06; for example, a spin of 210 adds a roll of length 12.6.
			Vector3 roll = Quaternion.Euler(0,0,90 * (mRotSpeed < 0 ? -1 : 1)) * velocity.normalized * (Mathf.Abs(mRotSpeed) * rotationDrag);
			if(!activeRotate){
				roll = Vector3.zero;
			}
			GameObject g = mGuy;
			g.SendMessage("DisconnectTo",(velocity + roll) * 0.75f);
			g.SendMessage("PlayAnimation",Animations.stuffJump);
			// DontRequireReceiver keeps SendMessage from raising an error when nothing on the guy
			// handles ShowStreak.
			g.SendMessage("ShowStreak",SendMessageOptions.DontRequireReceiver);
			mGuy = null;
			// OnCollisionEnter ignores contacts until Update counts this below zero.
			mWaitLittle = 0.01f;
		}
		mKeyDown = false;
	}
	
	void Update () {
		if(mWaitLittle > 0){
			mWaitLittle -= Time.deltaTime;
		}
		// With activeRotate off, the sphere stays still and launches carry no roll.
		if(!activeRotate){
			return;
		}
		float r = mRotSpeed * Time.deltaTime;
		transform.Rotate(0,0,r);
	}
	
	void OnCollisionEnter (Collision c) {
		if(mWaitLittle > 0) {
			return;
		}
		if(mGuy == null && c.collider.tag == Tags.guy){
			mGuy = c.collider.gameObject;
			mGuyTransform = mGuy.transform;
			mGuy.SendMessage("DisconnectParent");
			Vector3 v = (mGuyTransform.position - transform.position).normalized;
			// As in RotateBox, these two steps turn the guy's local up along the radial direction,
			// away from the centre.
			mGuyTransform.rotation = Quaternion.FromToRotation(Vector3.right,v);
			mGuyTransform.Rotate(0,0,-90);
			// Passes the clamped [-1, 1] field, negated, rather than the degrees-per-second value
			// in mRotSpeed.
			mGuy.GetComponent<GuyMove>().JoinTo(transform,Animations.stuff,0,-rotationSpeed);
			PlayAudioIn();
		}
	}
	
	void OnCollisionExit (Collision c) {
		if(c.collider.tag == Tags.guy){
			PlayAudioOut();
		}
	}
}
