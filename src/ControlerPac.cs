/*
 * Turns touch taps on its own box collider into two events. A tap left of the collider's centre
 * raises TurnHit, and any other hit raises ScreenHit. Awake sets the controler tag, which other
 * scripts use to find this component and subscribe. WaitLittle makes it ignore touches for a
 * quarter second.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Control/Controler")]
[RequireComponent(typeof(BoxCollider))]
public class ControlerPac : MonoBehaviour {

	public delegate void DelegScreenHit();

	public	event DelegScreenHit ScreenHit;

	public	event DelegScreenHit TurnHit;

	private Collider mCollider;

	private float waitLittleTime;

	public	void	WaitLittle(){
			waitLittleTime = 0.25f;
			enabled = true;
		}

		void OnDrawGizmos(){
			// Draws the box at the transform position, scaled by lossyScale, without the box's
			// centre offset or rotation.
			var	c = collider as BoxCollider;
			if(c == null) return;

			Gizmos.color = Color.yellow;
			var	colliderSize = c.size;
			colliderSize.x *= transform.lossyScale.x;
			colliderSize.y *= transform.lossyScale.y;
			colliderSize.z *= transform.lossyScale.z;
			Gizmos.DrawWireCube(transform.position, colliderSize);
		}

	void Awake() {
		gameObject.tag = Tags.controler;
		mCollider = collider;
	}
	
	void Update () {

		// Taps made during the wait are dropped, not queued.
		if(waitLittleTime > 0f){
			waitLittleTime -= Time.deltaTime;
			return;
		}

		foreach(var tap in Input.touches){
			if (tap.phase == TouchPhase.Began) {
				Ray ray = Camera.main.ScreenPointToRay(tap.position);
				RaycastHit hit;
				// Only the first collider the ray hits counts, so another collider in front blocks
				// the tap.
				if (Physics.Raycast(ray, out hit)) {
					if (hit.collider == mCollider)
					{
						if (IsLeft(hit.collider.transform.position, hit.point)){
							OnTurn();
						}
						else{
							OnJump();
						}
					}
				}
			}
		}
	}

	void	OnJump(){
		if(ScreenHit != null)
			ScreenHit();
	}

	void	OnTurn(){
		if(TurnHit != null)
			TurnHit();
	}

	/// <summary>
	/// Compares world x only; a hit at x 1.5 on a collider centred at 2 counts as left.
	/// </summary>
	bool	IsLeft(Vector3 canvasPosition, Vector3 hitPosition){
		return hitPosition.x - canvasPosition.x < 0f;
	}
}
