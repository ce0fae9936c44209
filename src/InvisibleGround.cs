/*
 * One-way platform. Its box collider stays a trigger until the guy's sphere is fully above the top
 * margin, then becomes solid. It turns back into a trigger once he is fully below it while moving
 * more vertically than horizontally, or whenever he has a parent.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Scripts/Invisible ground")]
public class InvisibleGround : MonoBehaviour {

	private GameObject mGuy;
	private Transform mGuyTransform;
	private float mGroundZone;
	private float mGuyZone;
	public static readonly float groundRay = 1.2f;
	
	void Awake () {
		gameObject.tag = Tags.invisibleGround;
	}
	
	void Start () {
		collider.isTrigger = true;
	}

	void Update () {
////// init
		if(mGuy == null){
			// Looked up on the first Update, and again whenever the guy object is gone.
			mGuy = GameObject.FindWithTag(Tags.guy);
			mGuyTransform = mGuy.transform;
			// The margin is the full scaled box height, applied on both sides of the centre, and
			// the guy's margin is his sphere radius.
			mGroundZone = (collider as BoxCollider).size.y * 
						transform.lossyScale.y;
			mGuyZone = (mGuy.collider as SphereCollider).radius;
		}
		if(mGuyTransform.parent != null) {
			collider.isTrigger = true;
			return;
		}
		Vector3 velocity = mGuy.rigidbody.velocity;
		float guyY = mGuyTransform.position.y;
		float thisY = transform.position.y;

		if(guyY - mGuyZone >= thisY + mGroundZone && collider.isTrigger){
			collider.isTrigger = false;
		}
		else if(guyY + mGuyZone < thisY - mGroundZone && 
								!collider.isTrigger &&
						Mathf.Abs(velocity.y) > Mathf.Abs(velocity.x)){
			collider.isTrigger = true;
		}
	}

}
