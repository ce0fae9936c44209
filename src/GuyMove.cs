using UnityEngine;

/// <summary>
/// Runs the hero along the floor; enabled means walking. A tap on the right half jumps, one on the left half turns.
/// </summary>
[AddComponentMenu("Scripts/Guy/Guy Move")]
[RequireComponent(typeof(Rigidbody))]
public class GuyMove : MonoBehaviour {

	public enum GuyWalkDirection : int {
		left = -1,
		right = 1
	}

	public static readonly float moveSpeed = 5f;

	public GuyWalkDirection walkDirection = GuyWalkDirection.right;

	/// <summary>
	/// Set by DisconnectAll: the hero has left the level and never walks again.
	/// </summary>
	private bool mLeftAll;
	private bool mPauseMove;
	private bool mPauseJump;
	private bool mPauseGravity;
	private Vector3 mPauseVelocity;

	public void WalkDirection(float dir){
		if(dir == 0f) return;
		walkDirection = dir < 0f ? GuyWalkDirection.left : GuyWalkDirection.right;
		SendMessage("AnimationDirection", walkDirection);
	}

	/// <summary>
	/// Holds the hero on target: faces by the sign of look, walks afterwards by the sign of walk; 0 keeps either.
	/// </summary>
	public void JoinTo(Transform target, string animation, float look, float walk){
		rigidbody.velocity = Vector3.zero;
		rigidbody.useGravity = false;
		transform.parent = target;
		enabled = false;
		GetComponent<GuyJumper>().StopMe();
		SendMessage("PlayAnimation", animation);
		SendMessage("AnimationDirection", look);
		if(walk != 0f){
			walkDirection = walk < 0f ? GuyWalkDirection.left : GuyWalkDirection.right;
		}
	}

	public void FindWalkFlor(){
		if(mLeftAll) return;
		rigidbody.useGravity = true;
		enabled = true;
		SendMessage("AnimationDirection", walkDirection);
		SendMessage("PlayAnimation", Animations.run);
	}

	/// <summary>
	/// Leaves what the hero is joined to or riding and stands him upright.
	/// </summary>
	public void DisconnectParent(){
		Transform parent = transform.parent;
		if(parent == null) return;
		parent.SendMessage("FreeGuy", SendMessageOptions.DontRequireReceiver);
		transform.parent = null;
		transform.rotation = Quaternion.identity;
	}

	public void DisconnectAll(){
		DisconnectParent();
		mLeftAll = true;
		enabled = false;
		GetComponent<GuyJumper>().StopMe();
	}

	public void PauseGame(){
		mPauseMove = enabled;
		mPauseJump = GetComponent<GuyJumper>().enabled;
		mPauseGravity = rigidbody.useGravity;
		mPauseVelocity = rigidbody.velocity;
		enabled = false;
		GetComponent<GuyJumper>().enabled = false;
		rigidbody.useGravity = false;
		rigidbody.velocity = Vector3.zero;
	}

	public void UnPauseGame(){
		enabled = mPauseMove;
		GetComponent<GuyJumper>().enabled = mPauseJump;
		rigidbody.useGravity = mPauseGravity;
		rigidbody.velocity = mPauseVelocity;
	}

	void Start(){
		ControlerPac controler = GameObject.FindWithTag(Tags.controler).GetComponent<ControlerPac>();
		controler.ScreenHit += Jump;
		controler.TurnHit += Turn;
		SendMessage("AnimationDirection", walkDirection);
		SendMessage("PlayAnimation", Animations.run);
	}

	void FixedUpdate(){
		Vector3 v = rigidbody.velocity;
		rigidbody.velocity = new Vector3(moveSpeed * (int)walkDirection, v.y, 0f);
	}

	void Jump(){
		if(!enabled) return;
		enabled = false;
		GetComponent<GuyJumper>().enabled = true;
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, GuyJumper.jumpSpeed, 0f);
		SendMessage("PlayAnimation", Animations.jump);
	}

	void Turn(){
		if(!enabled) return;
		WalkDirection(-(int)walkDirection);
	}
}
