/*
 * Spins the Hero child around the guy while enabled. BubleRotate(true) turns it on with a
 * direction opposite to the walk direction's numeric value, and BubleRotate(false) stops it and
 * restores the facing.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Guy/Guy Buble Rotate")]
public class GuyBubleRotate : MonoBehaviour
{
    private Transform mAnimTransform;
    private Transform mTransform;
	private float mRotationDirection;

	public void BubleRotate(bool val)
	{
		GuyMove gm = GetComponent<GuyMove>();
		
		if (!val)
			SendMessage("AnimationDirection", gm.walkDirection);
		else
			mRotationDirection = -(int)gm.walkDirection;

		enabled = val;
	}
	
    void Awake()
    {
        enabled = false;
    }

    void Start()
    {
		mTransform = transform;
		mAnimTransform = mTransform.FindChild("Hero");
    }
	
	void OnDisable()
	{
		if (mAnimTransform != null) {
			// Undoes the offset that RotateAround builds up in the child's position.
			mAnimTransform.localPosition = new Vector3(0,0,0);		
		}
	}
	
    void Update()
    {
		mAnimTransform.RotateAround(mTransform.position, Vector3.forward, 650.0f * Time.deltaTime * mRotationDirection);
    }
}
