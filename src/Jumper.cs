/*
 * Jump pad that launches an unparented guy on collision when the contact normal is within 50
 * degrees of the pad's rotated down axis. A vertical pad sends him up at full jumpSpeed, with
 * horizontal speed following his walk direction. A horizontal pad pushes him sideways against his
 * relative velocity, with a tenth of jumpSpeed upward.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Jumper")]
[RequireComponent(typeof(BoxCollider))]
public class Jumper : MonoBehaviour {

	public enum Direction : int{
		horizontal,
		vertical
	}

	public Direction direction = Direction.vertical;

	public AudioClip sound;
	
	public static readonly float jumpSpeed = 16.3f;
	public static readonly float horizontalSpeedV = 7.4f;
	public static readonly float horizontalSpeedH = 13.5f;

	public	void PlaySound(){
		if(!audio.enabled) return;
		audio.loop = false;
		audio.clip = sound;
		audio.Play();
	}

	public	bool IsJumped(ContactPoint cPoint, 
							Vector3 normal){
		Vector3 coll = transform.rotation * Vector3.down;
		float angle = Mathf.Abs(Vector3.Angle(coll, normal));
		// For an unrotated pad, a normal of (0,-1,0) gives 0 degrees and passes, while a normal 60
		// degrees away fails.
		if(angle > 50f) return false;
		return true;
	}

	void Awake () {
    	gameObject.tag = Tags.jumper;
	}

	void Start () {
		if(sound == null)
			sound = Resources.Load("jumper") as AudioClip;
		gameObject.AddComponent(typeof(AudioSource));
		audio.playOnAwake = false;
		ButtonSound.CheckAudio(gameObject);
	}
	
	void OnCollisionEnter(Collision c){
		if(c.collider.tag == Tags.guy && c.gameObject.transform.parent == null){
			if(!IsJumped(c.contacts[0], c.contacts[0].normal)) return;
			GameObject guy = c.collider.gameObject;
			Vector3 jumpSpeed = Vector3.zero;
			if(direction == Direction.vertical){
				// walkDirection is cast to int; zero or positive launches right at 7.4, and
				// negative launches left.
				float dir = (int)guy.GetComponent<GuyMove>().walkDirection;
				jumpSpeed = new Vector3(horizontalSpeedV*(dir < 0f ? -1f : 1f),
								Jumper.jumpSpeed);
			}
			else{
				var vec = c.relativeVelocity.normalized;
				// A negative relative velocity x gives +13.5 and a positive one gives -13.5, each
				// with y 1.63.
				jumpSpeed = new Vector3(horizontalSpeedH*(vec.x < 0f ? 1f : -1f),
									Jumper.jumpSpeed*0.1f);
			}
			guy.SendMessage("DisconnectToJumper", jumpSpeed);
			guy.SendMessage("ShowStreak", SendMessageOptions.DontRequireReceiver);
			SendMessage("Jumped", SendMessageOptions.DontRequireReceiver);
			animation.Play();
			PlaySound();
		}
	}
}
