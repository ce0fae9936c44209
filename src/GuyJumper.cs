using UnityEngine;

/// <summary>
/// The hero's flight; enabled means in the air. Landing on a contact whose normal points up walks him on.
/// </summary>
[AddComponentMenu("Scripts/Guy/Guy Jumper")]
[RequireComponent(typeof(Rigidbody))]
public class GuyJumper : MonoBehaviour {

	public static readonly float jumpSpeed = 7f;

	private float mDrag;

	public void StopMe(){
		enabled = false;
		GuyBubleRotate bubleRotate = GetComponent<GuyBubleRotate>();
		if(bubleRotate.enabled){
			bubleRotate.BubleRotate(false);
		}
	}

	/// <summary>
	/// Leaves what the hero is joined to and flies off with velocity; the walk direction follows velocity.x.
	/// </summary>
	public void DisconnectTo(Vector3 velocity){
		SendMessage("DisconnectParent");
		rigidbody.useGravity = true;
		rigidbody.drag = mDrag;
		rigidbody.velocity = velocity;
		GuyMove gm = GetComponent<GuyMove>();
		gm.enabled = false;
		gm.WalkDirection(velocity.x);
		enabled = true;
	}

	public void DisconnectToJump(Vector3 velocity){
		DisconnectTo(velocity);
	}

	public void DisconnectToJumper(Vector3 velocity){
		DisconnectTo(velocity);
		SendMessage("PlayAnimation", Animations.jump);
	}

	public void BubleShotOut(){
		GetComponent<GuyBubleRotate>().BubleRotate(false);
	}

	public void BubleShotIn(GameObject bubble){
		DisconnectTo(bubble.transform.rotation * Vector3.right * jumpSpeed);
		SendMessage("PlayAnimation", Animations.bubbleShot);
		GetComponent<GuyBubleRotate>().BubleRotate(true);
	}

	void Awake(){
		enabled = false;
		mDrag = rigidbody.drag;
	}

	void OnCollisionEnter(Collision c){
		if(enabled && c.contacts[0].normal.y > 0.5f){
			StopMe();
			GetComponent<GuyMove>().FindWalkFlor();
		}
	}
}
