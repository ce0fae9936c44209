/*
 * Shows a modal continue, pause or failed window scaled from the 800x480 layout, with exit,
 * continue and reply buttons that call back to the caller. Show stores the callbacks, disables the
 * player controller, and plays the animation and jingle. It also pauses the time-attack timer for
 * continue and failed windows and shows the banner ad. Hide stops drawing and hides the ad. Awake
 * tags the object by window type and finds its jingle and click child sounds, and Start swaps in
 * localized title text when some is found.
 */
using UnityEngine;
using System;
using Calretro.Game.Languages;

[AddComponentMenu("GUI/Info Window")]
public class InfoWindow : MonoBehaviour {
	public static readonly string resourceGuiSkin = "GUI/GarvalixSkin";
	
	public static readonly string resourceTextureColor = "GUI/b_dot";
		
	public delegate void ButtonEvent(InfoWindow wind);
	public delegate void ActionEvent(Type type);
	public enum Type { continues = 0, pause = 1, failed = 2, }

	public event ButtonEvent buttonYes;
	public event ButtonEvent buttonNo;
	public event ButtonEvent buttonCancel;
	
	public Type type;
	
	public GUISkin skin;
	public 	Texture2D texBacground;
	public 	Texture2D texButtonExit;
	public 	Texture2D texButtonContinue;
	public 	Texture2D texScrew;
	public 	Texture2D texReply;
	public 	Rect position;
	public Rect positionButtonExit;
	public Rect positionButtonContinue;
	public Rect positionScrew;
	public Rect positionLabelScew;
	public Rect positionReply;
	/// <summary>
	/// This field is static, so all windows share it and only one can be open at a time; each Awake
	/// resets it to false.
	/// </summary>
	private static bool mShowWindow;
	
	public string screenName;
	public Rect positionName;
	public int fontSize = 5;
	public Color colorLabelScreenName = Color.white;
	
	private GUIContent mEmptyContent;
	/// <summary>
	/// Set when any button acts, so that only one action runs per Show; Show clears it again.
	/// </summary>
	private bool mLockButton;
	
	GameObject soundJingle;
	GameObject soundClick;
	
	public void Show(ButtonEvent bYes, ButtonEvent bNo, ButtonEvent bCancel){
		if (mShowWindow){
			return;
		}
		enabled = true;
		mShowWindow = true;
		
		// Plain assignment replaces any handlers added before, so only these three callbacks
		// remain.
		this.buttonYes = bYes;
		this.buttonNo = bNo;
		this.buttonCancel = bCancel;
		mLockButton = false;
		
		LockControler();
		if(animation != null){
			animation.Play();
		}
		
		PlayJingle();
		
		if(type == Type.continues){
			Camera_newGUI.instance.OnShow();
		}
		
		// The null check and DontRequireReceiver let scenes without a time-attack timer go on
		// without error.
		if(type == Type.failed || type == Type.continues){
			GameObject t = GameObject.FindWithTag(Tags.guiTimeAtack);
			if(t != null){
				t.SendMessage ("PauseGame", SendMessageOptions.DontRequireReceiver);
			}
		}
		AdmobStarter.Instance.ShowAdmob();
	}
	public void Hide(){
		enabled = false;
		if(mShowWindow){
			mShowWindow = false;
		}
		AdmobStarter.Instance.HideAdmob();
	}

	public void Awake() {

		enabled = false;
		mShowWindow = false;

		switch(type){
		case Type.continues:
			tag = Tags.guiContinue;
			break;
		case Type.failed:
			tag = Tags.guiFailed;
			break;
		case Type.pause:
			tag = Tags.guiPause;
			break;
		}

		mEmptyContent = new GUIContent ();
		mLockButton = false;
		
		foreach(Transform t in transform){
			if(t.name == "jingle"){
				soundJingle = t.gameObject;
			}else if(t.name == "click"){
				soundClick = t.gameObject;
			}
		}
		AdmobStarter.Instance.HideAdmob();
	}

	public void Start() {
		string text = LanguageManager.instance.FindText(name, Application.systemLanguage);
		screenName = (text != null) ? text : screenName ;
	}

	public void OnGUI() {
		
		GUISkin skin1 = GUI.skin;
		Matrix4x4 matrix = GUI.matrix;
		
		Texture2D bakgBack = skin.box.normal.background;
		
		skin.box.normal.background = texBacground;


		GUI.skin = skin;
		// This box is drawn before the scale matrix is set, so the background covers the real
		// screen and reaches past each edge.
		GUI.Box (new Rect (position.x - 100f, position.y - 100f, Screen.width + 110, Screen.height + 110), mEmptyContent);
		
		GUI.matrix = GarvalixGUI.GetMyResolution();
		int fontSizePref = GUI.skin.label.fontSize;
		GUI.skin.label.fontSize = fontSize;
		GUI.depth = 19;

		GUI.BeginGroup(position);
		Color pref = GUI.color;
		GUI.color = colorLabelScreenName;
		GUI.Label (positionName, screenName);
		GUI.color = pref;

		// GUI.Button is evaluated first, so the button is still drawn while locked; a click acts
		// only when the window is unlocked and Camera_newGUI is not showing.
		if (GUI.Button (positionButtonExit, texButtonExit) && !mLockButton) {
			if(buttonNo != null && !Camera_newGUI.instance.isShow ){
				PauseControler();
				mLockButton = true;
				PlayClick();
				buttonNo(this);
				// Only the exit path asks for an interstitial ad, and it does so after its
				// callback has run.
				AdmobStarter.Instance.ShowInterstitial();
			}
		}
		
		if (GUI.Button(positionButtonContinue, texButtonContinue) && !mLockButton) {
			if(buttonYes != null && !Camera_newGUI.instance.isShow ){
				PauseControler();
				mLockButton = true;
				PlayClick();
				buttonYes(this);
			}
		}
		if(tag == Tags.guiContinue){
			GUI.color = Color.white;
			GUI.Label (positionScrew, texScrew);
			
			GUI.Label (positionLabelScew, string.Format("{0} / {1}", Screw.buffScrewCount, Screw.buffScrewAll), GUI.skin.label);
		}

		// Because of short-circuiting, failed windows never draw the reply button.
		if (tag != Tags.guiFailed && GUI.Button (positionReply, texReply) && !Camera_newGUI.instance.isShow && !mLockButton) {
			if(buttonCancel != null){
				PauseControler();
				mLockButton = true;
				PlayClick();
				buttonCancel(this);
			}
		}
		
		GUI.EndGroup();
		
		// Font size, box background, skin and matrix are restored so that later OnGUI code sees
		// the state it had.
		GUI.skin.label.fontSize = fontSizePref;
		skin.box.normal.background = bakgBack;
		GUI.skin = skin1;
		GUI.matrix = matrix;
	}
	
	public void OnDrawGizmos(){
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(transform.position, new Vector3(1f, 1f, 1f));
	}
	
	private void PlayJingle(){
		ButtonSound.CheckAudio(soundJingle);
		if (soundJingle != null && soundJingle.audio != null && soundJingle.audio.enabled) {
			soundJingle.audio.Play();
		}
	}
	
	private void PlayClick(){
		ButtonSound.CheckAudio(soundClick);
		if (soundClick != null && soundClick.audio != null && soundClick.audio.enabled) {
			soundClick.audio.Play();
		}
	}

	private void LockControler()
	{
		// Needs an object tagged with Tags.controler that holds a ControlerPac; turning that
		// component off stops its per-frame updates.
		ControlerPac c = GameObject.FindWithTag(Tags.controler).GetComponent<ControlerPac>();
		c.enabled = false;
	}

	private void PauseControler()
	{
		GameObject go = GameObject.FindWithTag(Tags.controler);
		go.SendMessage("WaitLittle");
	}
}
