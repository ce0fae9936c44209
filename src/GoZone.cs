/*
 * Bubble zone that captures the guy on trigger entry and pulls him toward its centre under raised
 * drag. It later fires him out by sending BubleShotIn. A clickable zone fires on the next
 * ScreenHit tap, and any other zone fires once haltAllTime has run out. It spawns a particle
 * system found by the ShooterGreen or ShooterRed tag. Start must run first, because it adds the
 * AudioSource and subscribes to the controller.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[AddComponentMenu("Scripts/Go zone/Go zone")]
public class GoZone : MonoBehaviour {

	public bool clickable;
	public AudioClip audioIn,audioOut;
	private bool mKeyDown;
	private GameObject mGuy;
	public static readonly float dragMove = 6f;
	public static readonly float speedMove = 2f;
	public static readonly float haltAllTime = 0.55f;
	private float mTimeHaltGuy;
	private ParticleSystem mDoing;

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

	void Awake () {
		gameObject.tag = Tags.unsigned;
	}
	
	void Start () {
		mGuy = null;
		mTimeHaltGuy = 0f;
		mDoing = GetDoingParticle();
		TakeAudio();
		if(clickable) GameObject.FindWithTag(Tags.controler).
				GetComponent<ControlerPac>().ScreenHit += 
							delegate() { mKeyDown = true; };
	
		ButtonSound.CheckAudio(gameObject);
	}

	void TakeAudio(){
		if(audioIn == null)
			audioIn = Resources.Load("bubble_catch") as AudioClip;
		if(audioOut == null)
			audioOut = Resources.Load("bubble_shoot") as AudioClip;
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
	}

	ParticleSystem GetDoingParticle(){
		if(clickable){
			GameObject g = GameObject.FindWithTag("ShooterGreen");
			return g.GetComponent<ParticleSystem>();
		}
		GameObject g1 = GameObject.FindWithTag("ShooterRed");
		return g1.GetComponent<ParticleSystem>();
	}
			
	void FixedUpdate () {
		if(mGuy != null){
			// Offset toward the centre in the x-y plane; the force grows with distance, so 1 unit
			// away gives an acceleration of 2.
			Vector3 c = transform.position - mGuy.transform.position;
			c.z = 0f;
			if(mTimeHaltGuy > 0f){
				mTimeHaltGuy -= Time.deltaTime;
			}
			Rigidbody rig = mGuy.rigidbody;
			// This line only raises drag, so a higher drag already on the body is kept.
			if(rig.drag < dragMove) rig.drag = dragMove;
			rig.AddForce(c * speedMove, ForceMode.Acceleration);
			if(clickable){
				if(mKeyDown) ThrowBullet();
			}
			else if(mTimeHaltGuy < 0f){
				ThrowBullet();
			}
		}
		// Cleared every step, so a tap with no guy inside is discarded.
		mKeyDown = false;
	}

	void OnTriggerEnter(Collider c){
		if(c.tag == Tags.guy && mGuy == null){
			// A dying guy is ignored and mGuy stays null, so a later entry can still be caught.
			if(c.GetComponent<GuyHit>().IsDie) return;
			mGuy = c.gameObject;
			mTimeHaltGuy = haltAllTime;
			mGuy.SendMessage("BubleShotOut");
			mGuy.SendMessage("DisconnectParent");
			mGuy.GetComponent<GuyMove>().JoinTo(transform, Animations.bubble,
				0f, (transform.rotation * Vector3.right).x);
			PlayAudioIn();
			PlayDoing();
		}
	}

	void ThrowBullet(){
		if(mGuy == null) return;
		
		mGuy.SendMessage("BubleShotIn", gameObject);
		// Clearing mGuy lets the zone capture again; the halt timer is reset on that next capture.
		mGuy = null;
		PlayAudioOut();
		PlayChildrenAnimation();
	}

	void PlayDoing(){
		ParticleSystem n = Instantiate(mDoing,
			transform.position + Vector3.back * 0.2f, 
					Quaternion.identity) as ParticleSystem;
		n.Play();
		// Each capture spawns its own particle copy, removed after 2 seconds.
		Destroy(n.gameObject, 2f);
	}

	void PlayChildrenAnimation(){
		// Only direct children with an Animation play; deeper descendants are not visited.
		foreach(Transform t in transform){
			Animation anim = t.animation;
			if(anim) anim.Play();
		}
	}
}
