/*
 * A hazard that knocks back and damages the guy on trigger contact, optionally cycling between an
 * active, visible phase and a sleeping, hidden one. LateUpdate runs the two countdowns, and HitGuy
 * ignores contacts while the sleep countdown is positive. Each hit hands off to
 * GuyHit.StartToBlink, GuyMove and messages on the guy, then plays the hit sound.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Enemy")]
[RequireComponent(typeof(BoxCollider))]
public class Enemy : MonoBehaviour
{
    public float timeActive = 2.0f;
    public float timeSleep = 1.0f;
    public bool flipeTimeing = false;
    /// <summary>
    /// Added to the first active phase only; later active phases last timeActive.
    /// </summary>
    public float offsetTime = 0.0f;
	public AudioClip sound;
	
    private float mTimeActiveCount = 0;
    private float mTimeDisactiveCount = 0;
    
    public bool isActive{
        get { return mTimeActiveCount > 0; }
    }
	
	public void PlaySound()
	{
		if (!audio.enabled) {
			return;
		}
		
        audio.loop = false;
        audio.clip = sound;
        audio.Play();
	}

    void Awake()
    {	
        gameObject.tag = Tags.enemy;
		collider.isTrigger = true;
	}

    void Start()
    {
        mTimeActiveCount = timeActive + offsetTime;
        mTimeDisactiveCount = 0;
		
		if (sound == null) {
			sound = Resources.Load("hit_electric") as AudioClip;
		}

		gameObject.AddComponent(typeof(AudioSource));		
        audio.playOnAwake = false;
		
		ButtonSound.CheckAudio(gameObject);
    }
	
    void LateUpdate ()
    {
        // With cycling off the sleep counter stays 0, so the enemy can hit at any time.
        if (flipeTimeing == false)
            return;
        
        // Example with timeActive 2, timeSleep 1 and offsetTime 0.5: visible and harmful for 2.5
        // s, hidden and harmless for 1 s, then 2 s on and 1 s off, repeating.
        if (mTimeActiveCount > 0)
        {
            mTimeActiveCount -= Time.deltaTime;
            if (mTimeActiveCount <= 0)
            {
                mTimeDisactiveCount = timeSleep;
                
                if (renderer)
                    renderer.enabled = false;
                
                // Iterating a Transform visits only its direct children, so deeper renderers keep
                // their state.
                foreach(Transform sel in transform)
                {
                    if (sel.renderer)            
                        sel.renderer.enabled = false;
                }
                
            }
        }
        else
        {
            mTimeDisactiveCount -= Time.deltaTime;
            if (mTimeDisactiveCount <= 0)
            {
                mTimeActiveCount = timeActive;
                
                if (renderer)
                    renderer.enabled = true;

                foreach(Transform sel in transform)
                {
                    if (sel.renderer)            
                        sel.renderer.enabled = true;
                }
            }
        }
    }
    
    void OnTriggerEnter(Collider c) 
    {
		HitGuy(c);
    }
	
	/// <summary>
	/// Stay also hits, so a guy still inside when its blinking ends, or when the sleep phase ends,
	/// is hit again.
	/// </summary>
	void OnTriggerStay(Collider c) 
    {
		HitGuy(c);
	}
	
	void HitGuy(Collider c) {
        if (mTimeDisactiveCount > 0)
            return;
        
        if (c.tag == Tags.guy)
        {
	
            GameObject guy = c.gameObject;
            GuyHit gh = guy.GetComponent<GuyHit>();
            GuyMove gm = guy.GetComponent<GuyMove>();
            GuyMove.GuyWalkDirection curDir = gm.walkDirection;
            
            if (gh.isBlinking) 
                return;
            
            gh.StartToBlink();
            
            Transform tr = transform;
            
            Vector3 dir = guy.transform.position - tr.position;
            // Knockback x keeps only the side the guy is on. For jumpSpeed 10 and a guy left of
            // the enemy, dir becomes (-2, 5) in x and y.
            dir.x = (dir.x < 0 ? -1 : 1 ) * GuyJumper.jumpSpeed * 0.2f;
            dir.y = GuyJumper.jumpSpeed * 0.5f;

            // Picks hit_turn when the push goes against the current walk direction and hit
            // otherwise; both paths pass the push to WalkDirection and DisconnectToJump, and only
            // the animation differs.
            if ( (curDir != GuyMove.GuyWalkDirection.left) && (dir.x < 0) || 
            	 (curDir != GuyMove.GuyWalkDirection.right) && (dir.x > 0) )
            {

                gm.WalkDirection(dir.x);
                guy.SendMessage("DisconnectToJump", dir);
                guy.SendMessage("PlayAnimation", Animations.hitTurn);
                
            } 
            else 
            {

                gm.WalkDirection(dir.x);
                guy.SendMessage("DisconnectToJump", dir);
                guy.SendMessage("PlayAnimation", Animations.hit);
            }
			
			PlaySound();
        }		
	}
}
