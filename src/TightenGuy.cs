using UnityEngine;

/// <summary>
/// Pulls the hero, while he is a child of this box, along a face toward its centre.
/// </summary>
[AddComponentMenu("Scripts/Rotate Box/Tighten Guy")]
public class TightenGuy : MonoBehaviour {

	public float speed = 2f;

	private Transform mGuy;
	private Vector3 mDirection;
	private float mRay;

	/// <summary>
	/// direction is a box-local unit vector toward the face centre; the pull ends once the hero's offset along it is
	/// within ray.
	/// </summary>
	public void ComeOn(GameObject guy, Vector3 direction, float ray){
		mGuy = guy.transform;
		mDirection = direction;
		mRay = ray;
		enabled = true;
	}

	void Awake(){
		enabled = false;
	}

	void Update(){
		Vector3 v = mGuy.localPosition;
		v.Scale(transform.lossyScale);
		if(mGuy.parent != transform || Mathf.Abs(Vector3.Dot(v, mDirection)) <= mRay){
			enabled = false;
			return;
		}
		mGuy.localPosition = mGuy.localPosition + mDirection * speed * Time.deltaTime;
	}
}
