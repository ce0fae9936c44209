/*
 * Draws a full-screen tinted box whose alpha changes over time, fading the screen in or out. The
 * volume of the object tagged as game music follows the inverse of that alpha. Awake tags the
 * object by direction, and Start fires eventStart and sets the starting alpha and volume. Update
 * then waits offsetStartTime seconds before calling FadeMake on each frame. A fade-in ends by
 * firing eventStop and destroying its object, while a fade-out holds at full opacity and fires
 * eventStop once.
 */
using UnityEngine;

[AddComponentMenu("GUI/Fade IN-OUT")]
public class Fade : MonoBehaviour {
	public enum FadeDirection {
		fadeIn,
		fadeOut
	}

	public delegate void FadeEvent(Fade f);

	public FadeEvent eventStart;
	public FadeEvent eventStop;

	public FadeDirection fadeDirection;
	public float time = 4;
	public float offsetStartTime = 4;
	public GUISkin skin;
	public Texture2D color;
	float mAlpha;
	GUIContent mContent;
	bool mStopOnlyOne;

	AudioSource mGameMusic;

	void OnDrawGizmos(){
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(transform.position, new Vector3(1f, 1f, 1f));
	}
	void OnGUI ()
	{
		GUISkin oldSkin = GUI.skin;
		if(skin != null)
		{
			GUI.skin = skin;
		}else{
			// With no skin assigned, the field takes the active skin, so the background swap below
			// edits that skin briefly and is undone before returning.
			skin = oldSkin;
		}

		Color guiColor = GUI.color;
		float preAlpha = guiColor.a;

		Texture2D bakgBack = skin.box.normal.background;
		skin.box.normal.background = color;
		GUI.depth = 0;
		guiColor.a = mAlpha;

		GUI.color = guiColor;
		GUI.Box(new Rect(-100, -100, Screen.width + 110, Screen.height + 110), mContent);

		skin.box.normal.background = bakgBack;
		guiColor.a = preAlpha;

		GUI.skin = oldSkin;
		GUI.color = guiColor;
	}

	void Awake() {
		if (fadeDirection == FadeDirection.fadeIn) {
			tag = Tags.fade;
		}else{
			tag = Tags.fadeOut;
		}
	}

	void Start() {
		mContent = new GUIContent ();

		mStopOnlyOne = true;
		if (eventStart != null)
			eventStart (this);

		GameObject g = GameObject.FindWithTag(Tags.gameMusic);
		if(g != null){
			mGameMusic = g.GetComponent<AudioSource>();
		}

		if (fadeDirection == FadeDirection.fadeIn) {
			mAlpha = 1f;
			if(mGameMusic != null){
				mGameMusic.volume = 0f;
				if(mGameMusic.enabled) mGameMusic.Play();
			}
		}else{
			mAlpha = 0f;
			if(mGameMusic != null){
				mGameMusic.volume = 1f;
			}
		}
	}
	void Update() {
		if(offsetStartTime > 0f){
			offsetStartTime -= Time.deltaTime;
		}else{
			FadeMake();
		}
	}
	
	void RelaceMe() {
		if (eventStop != null)
			eventStop (this);
		Destroy (gameObject);
	}

	void FadeMake(){
		if(fadeDirection == FadeDirection.fadeIn){
			if (mAlpha > 0f){
				// Alpha moves by deltaTime/time, so a fade lasts time seconds: with time 4 and
				// 0.02 s frames it moves 0.005 per frame, over 200 frames.
				mAlpha -= Time.deltaTime / time;
			} else {
				RelaceMe();
			}
		}else{
			if(mAlpha < 1f){
				mAlpha += Time.deltaTime / time;
				
			}else{
				mAlpha = 1f;
				// mStopOnlyOne is set in Start and cleared here, which keeps eventStop from firing
				// again on later frames at full opacity.
				if(mStopOnlyOne && eventStop != null){
					eventStop (this);
					mStopOnlyOne = false;
				}
			}
		}

		if(mGameMusic != null ){
			mGameMusic.volume = 1f - mAlpha;
		}
	}
}
