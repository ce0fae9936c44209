/*
 * A collectible that flies toward the guy once the guy comes within `distance`, by setting its
 * rigidbody velocity every frame. When its trigger touches the guy, it raises a static count
 * shared by all screws, asks the guy to play the collect effect, spawns a two-second particle
 * copy, and destroys itself. ScrewCount resets the count through ClearStart, and the scene total
 * is read from the object named "screw count".
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider),typeof(Rigidbody))]
[AddComponentMenu("Scripts/Screw")]
public class Screw:MonoBehaviour {
	/// <summary>
	/// Negative because the direction is taken from the guy to the screw; the product moves the
	/// screw toward the guy at 10.5 units per second.
	/// </summary>
	public static readonly float speed = -10.5f;
	public static readonly float distance = 1.5f;
	
	public static int screwCount{
		get{
			return mScrewCount;
		}
	}
    
	public static int screwAllScene{
		get{
			GameObject obj = GameObject.Find("screw count");
			if(obj == null || obj.GetComponent<ScrewCount>() == null){
				// Falls back to 30 when the object or its ScrewCount component is absent.
				return 30;
			}
			return obj.GetComponent<ScrewCount>().count;
		}
	}
	
	public static int buffScrewAll{
		get {
			GameObject obj = GameObject.Find("screw count");
			if(obj == null){
				return 30;
			}
			return obj.GetComponent<ScrewCount>().count;
		}
	}
	
	public static int buffScrewCount{
		get { return mScrewCount; }
	}
    
	public static void	ClearStart(){
		mScrewCount = 0;
	}
	
	GameObject	mGuy;
	Transform	mGuyTransform;
	bool		mGoGuy;
	/// <summary>
	/// Static and shared, so the last screw whose Start finds the tagged object sets the prefab
	/// that every screw clones.
	/// </summary>
	static ParticleSystem	mDoing;
	static int				mScrewCount = 0;
	
	static bool lockClean = false;
	
	public void StopMove(){
		enabled = false;
	}
	
	public void	PauseGame(){
		enabled = false;
		// Also clears the velocity, because homing would otherwise keep carrying the screw while
		// it is disabled.
		rigidbody.velocity = Vector3.zero;
	}	
	
	public void	UnPauseGame(){
		enabled = true;
	}
	
	void Awake () {
		gameObject.tag = Tags.screw;
	}
	
	void OnLevelWasLoaded(int level) {
	}
	
	void Start () {
		mGuy = GameObject.FindWithTag(Tags.guy);
		mGuyTransform = mGuy.transform;
		mGoGuy = false;
		GameObject t = GameObject.FindWithTag("ParticleGuyScrew");
		if(t != null){
			mDoing = t.GetComponent<ParticleSystem>();
		}
	}
	
	void Update () {
		Vector3 dir = transform.position - mGuyTransform.position;
		if(!mGoGuy){
			
			float d = dir.magnitude;
			if(d < distance){
				// Once set, mGoGuy is never cleared, so the screw keeps homing even if the guy
				// moves away.
				mGoGuy = true;
			}
			
		}else {
			rigidbody.velocity = dir.normalized * speed;
		}
	}
	
	
	void OnTriggerEnter (Collider c) {
		// StopMove and PauseGame disable the component, which also blocks collection here.
		if(!enabled)
			return;
		
		if(c.tag == Tags.guy){
			mScrewCount++;
			mGuy.SendMessage("PlayCollect");
			if(mDoing != null){
				ParticleSystem p =(ParticleSystem)Instantiate(mDoing,transform.position,Quaternion.identity);
				if(p != null){
					p.Play();
					Destroy(p.gameObject,2);
				}
			}
			Destroy(gameObject);
		}
	}
}
