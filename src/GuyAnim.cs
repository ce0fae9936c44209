/*
 * Plays and orients the guy's model animations on its "Hero" child, using the clip names in
 * Animations. PlayAnimation records the current clip so that PauseGame can freeze just that clip's
 * speed and UnPauseGame can restore it; these two receive the broadcasts sent by GuyHit.
 */
using UnityEngine;

public struct Animations {
	public readonly static string run = "run";
	public readonly static string jump = "jump";
	public readonly static string fall = "fall";
	public readonly static string wall = "wall";
	public readonly static string wallJump = "wall_jump";
	public readonly static string stuff = "stuff";
	public readonly static string stuffJump = "stuff_jump";
	public readonly static string bubble = "bubble";
	public readonly static string bubbleShot = "bubble_shoot";
	public readonly static string hitTurn = "hit_turn";
	public readonly static string hit = "hit";
}

[AddComponentMenu("Scripts/Guy/Guy Animation")]
public class GuyAnim : MonoBehaviour
{
	private Transform mTransform;
	private Animation mAnim;
	private Transform mAnimTransform;

    /// <summary>
    /// Yaw around the up axis that faces the model left or right; it is applied to the Hero child,
    /// not to this object.
    /// </summary>
    public Quaternion mLeftRotation = Quaternion.AngleAxis(270, Vector3.up);
    public Quaternion mRightRotation = Quaternion.AngleAxis(90, Vector3.up);
    
    private string mCurrentAnimationName;
    private float mCurrentAnimationSpeed = 0.0f;

	public void PlayAnimation(string name)
	{
        if (name.Length <= 0)
            return;
        mAnim.Play(name);
        mCurrentAnimationName = name;
		
	}

    public void SlowAnimation()
    {
        mAnim[Animations.run].speed = 0.8f;
    }
    
    public void UnslowAnimation()
    {
        // Same value that Awake sets, so this restores the default run speed.
        mAnim[Animations.run].speed = 1.75f;
    }
	
	public void AnimationDirection(GuyMove.GuyWalkDirection newDirection) {
        mAnimTransform.localRotation = (newDirection == GuyMove.GuyWalkDirection.left) ? mLeftRotation : mRightRotation;
	}
    
    public void AnimationDirection(float dir) 
    {
        // Zero speed keeps the current facing.
        if (dir == 0)
            return;
        
        mAnimTransform.localRotation = (dir < 0) ? mLeftRotation : mRightRotation;
    }
	
    void Awake()
    {
		mTransform = transform;
		
		mAnimTransform = mTransform.FindChild("Hero");
		mAnim = mAnimTransform.animation;
		
        mAnim[Animations.run].speed = 1.75f;
        // Negative speed plays the fall clip backwards.
        mAnim[Animations.fall].speed = -1.0f;
    }
    
    public void PauseGame()
    {
        // Only the clip last started through PlayAnimation is frozen; its speed is saved here and
        // put back unchanged.
        mCurrentAnimationSpeed = mAnim[mCurrentAnimationName].speed;
        mAnim[mCurrentAnimationName].speed = 0.0f;
    }
    
    public void UnPauseGame()
    {
        mAnim[mCurrentAnimationName].speed = mCurrentAnimationSpeed;
    }
}
