/*
 * Keeps the guy's hit points, hit blinking, death and level-end flow, pause menu and HUD. Enemy
 * contacts call StartToBlink, which spends a hit and either starts blinking or, on the last hit,
 * calls DieShot. DieShot, Die and NextLevel all run DestroyGuy and later show a result window
 * whose callbacks fade out and load a level. Update handles stuck detection, the pause key and the
 * blink timer, and stops entirely while mGamePause is set. Pausing broadcasts PauseGame to every
 * object, which reaches this component too and sets that flag.
 */
using UnityEngine;
using CalretroEngine;

[AddComponentMenu("Scripts/Guy/Guy Hit")]
public class GuyHit : MonoBehaviour {
    
    public enum State {
        stoped,             // останов обработки
        blinking            // мигает
        , die
    };
    
    public static readonly float blinkMaxTime = 2.0f;           // Время длительности мигания
    public static readonly float changeFlipVisible = 0.05f;     // Через какое время будет моргать

    private State state;            // Состояние работы

    private float mBlinkTime = 0;

    private float mVisibleFlipCounter;
    
    public bool isBlinking
    {
        get { return mBlinkTime > 0; }
    }

    public bool IsDie
    {
        get { return imDie; }
    }
    
    private bool mMeshVisible;	
    public int maxHits = 3;
    
    private float mTimeOffset = 0;
	
	private InfoWindow mGuiWin;
	
	private ParticleSystem mDoingHit;
	
	private GuyMove mGuyMove;
    private GuyJumper mGuyJumper;
    private Rigidbody mBody;
    
    private float mStopTime = 0;
    
    private float mHitDirection = 0;
    
    public float hitDirection { get { return mHitDirection; } }
    
    /// <summary>
    /// Ignored while mBlinkTime is positive, which includes the 0.25 s lead-in, so one blink
    /// absorbs every hit until it ends.
    /// </summary>
    public void StartToBlink() 
    {
        if (mBlinkTime <= 0 )
        {
            // Sign of the guy's own velocity at the moment of the hit. Enemy calls this before
            // sending DisconnectToJump, so the value reflects motion before the knockback.
            mHitDirection = rigidbody.velocity.x < 0 ? -1 : 1;
            
            // Post-decrement: with maxHits 3, the first two hits leave 2 and 1 and start blinking,
            // and the third sees 1, leaves 0 and dies. OnGUI draws one dot per remaining hit.
            if (maxHits-- <= 1)
            {
                DieShot();
            }
            else
            {
                state = State.blinking;
                mBlinkTime = blinkMaxTime;
                mMeshVisible = true;
                mVisibleFlipCounter = 0;
                // Blinking starts 0.25 s late. Update returns early during that lead-in without
                // counting down mBlinkTime, so invulnerability lasts about 2.25 s.
                mTimeOffset = 0.25f;
                
            }
        
			// The hit particle template is looked up by tag once and then cached; each hit spawns
			// a copy that is destroyed after 2 s.
			if (mDoingHit == null) 
			{
				GameObject ob = GameObject.FindWithTag("ParticleGuyHit");
				if (ob != null) {
					mDoingHit = ob.GetComponent<ParticleSystem>();
				}
			}
			
			ParticleSystem p = Instantiate(mDoingHit, transform.position, Quaternion.identity) as ParticleSystem;
			p.Play();
			
			Destroy(p.gameObject, 2.0f);			
        }
		
    }
    
    void Awake() {
        state = State.stoped;
        
        mHideGUI = false;
    }

    void Start() {
        
        mBody = rigidbody;
        
        imDie = false;
    }

    
	void Update() 
    {
        if (mGamePause)
            return;
        
        if (mGuyMove == null) {
            mGuyMove = GetComponent<GuyMove>();
        }
        
        if (mGuyJumper == null) {
            mGuyJumper = GetComponent<GuyJumper>();
        }
        
        
        if (mGuyMove != null && mGuyJumper != null) 
        {
        
            // The stuck check runs while jumping, or when neither moving nor jumping is enabled.
            if ( (mGuyJumper.enabled) || (!mGuyJumper.enabled && !mGuyMove.enabled ) ) {
                
                Vector3 speed = mBody.velocity;

                // Exactly zero velocity with no parent for 0.2 s in a row counts as stuck; any
                // movement, or having a parent, resets the timer.
                if (speed == Vector3.zero && transform.parent == null) 
                {
                    mStopTime += Time.deltaTime;
                    
                    
                    if (mStopTime >= 0.2f) {
                        mGuyJumper.StopMe();
                        mGuyMove.FindWalkFlor();
                        // Returning here skips the pause key and blink handling for this frame.
                        return;
                    }
                
                } else {
                    mStopTime = 0;   
                }
            }
        }
        
        // holdPausePress starts at 4.2, so the pause key and the pause button do nothing for
        // roughly the first 4.2 s of play.
        if (holdPausePress > 0) {
            holdPausePress -= Time.deltaTime;
        }        
        
        if (holdPausePress <= 0) {
            
            if (Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Escape)) {
                PauseSelect();
            }
            
        }
        
        if (state == State.blinking) 
        {
            if (mTimeOffset > 0)
            {
                mTimeOffset -= Time.deltaTime;
                return;
            }
            
            mVisibleFlipCounter += Time.deltaTime;
            // The mesh flips on the first frame at or past 0.05 s since the last flip; any
            // remainder beyond 0.05 s is dropped.
            if (mVisibleFlipCounter >= changeFlipVisible) {
                mMeshVisible = !mMeshVisible;
                mVisibleFlipCounter = 0;
                meshRenderer.enabled = mMeshVisible;
            }
            
            
            mBlinkTime -= Time.deltaTime;
            if (mBlinkTime <= 0) {
                
                state = State.stoped;
                // Blinking always ends visible, whatever phase the flicker was in.
                meshRenderer.enabled = true;
            }
                
        }
    }
    
    void PauseSelect()
    {
        if (mGuiWin == null) 
        {
			mGuiWin = GameObject.FindWithTag(Tags.guiPause).GetComponent<InfoWindow>();
		}
		
        // A window already showing means the game is paused; this stops pausing twice. After death or
        // the level's end the result window stays, so there is nothing to pause.
        if (mGuiWin.enabled == true || imDie || mHideGUI)
            return;
        
		PauseGameObjects();
		
		// The first callback resumes play. The other two each create a fade-out and, when the fade
		// stops, load the menu or reload the current level, leaving the game paused until then.
		mGuiWin.Show(
			delegate(InfoWindow w) {
				w.Hide();
				UnPauseGameObjects();
			},
			delegate(InfoWindow w) {
				Fade fade = GetFadeComponent();
				fade.eventStop += delegate(Fade f)
				{
					Application.LoadLevel(menuLevel);
				};
			},
			delegate(InfoWindow w) {
				Fade fade = GetFadeComponent();
				fade.eventStop += delegate(Fade f)
				{
					Application.LoadLevel(Application.loadedLevelName);
				};			
			}			
		);		
    }
	
	void PauseGameObjects() {
		
        MuteMusic(true);
		
		// FindObjectsOfType returns active objects only, and DontRequireReceiver lets objects
		// without a handler ignore the message. This component's own PauseGame sets mGamePause.
		GameObject[] all = (GameObject[])FindObjectsOfType(typeof(GameObject));
		foreach(var gameObj in all) {
			gameObj.SendMessage("PauseGame", SendMessageOptions.DontRequireReceiver);
		}
	}

	void UnPauseGameObjects()
    {
        MuteMusic(false);
        GameObject[] all = (GameObject[])FindObjectsOfType(typeof(GameObject));
		foreach(var gameObj in all) {
			gameObj.SendMessage("UnPauseGame", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void MuteMusic(bool v) {
		GameObject camera = GameObject.FindWithTag("MainCamera");
		camera.GetComponent<Camerra>().MusicMute(v);
	}

	
    public void HideGuy() {
        
        meshRenderer.enabled = false;
    }
    
    public bool IsHide() 
    {
        return meshRenderer.enabled == false;
    }

    public void DieShot() {
        
        
        // imDie makes death run once even if both DieShot and Die are called.
        if (imDie)
            return;
        
        imDie = true;
        SendMessage("PlayDieEnergy");
        
        MuteMusic(true);
        

        GameObject obj = GameObject.FindWithTag(Tags.shotDie);
        GuyShotDie shotDie = obj.GetComponent<GuyShotDie>();
        shotDie.ShotDie();
        
        DestroyGuy();
        
        // Invoke calls the method by name, so the fail window appears 1 s after the guy is
        // removed.
        Invoke("ShowFaillWindow", 1);
    }
    
    public void Die() {
        
        if (imDie)
            return;
        
        imDie = true;
        
        SendMessage("PlayDieJelly");
        
        MuteMusic(true);
        
        DestroyGuy();
        
        Invoke("ShowFaillWindow", 1);
    }
    
    public void NextLevel() {
        
        MuteMusic(true);
        
        // Hides the HUD and, through the check in PauseSelect, blocks pausing from here on.
        mHideGUI = true;
        
        if (showScrewCount) {
            GameObject o = GameObject.FindWithTag(Tags.windowScrew);
            o.SendMessage("SaveScrewStatus");
        }

        DestroyGuy();
        
        Invoke("ShowNextLevelWindow", 0.5f);
    }
    
    void ShowFaillWindow() {
        // The third callback is null; the first reloads the level by build index and the second
        // goes to menuLevel.
        GameObject.FindWithTag(Tags.guiFailed).GetComponent<InfoWindow>().Show(
			delegate(InfoWindow window) {
				Fade fade = GetFadeComponent();
				fade.eventStop += delegate(Fade f)
				{
					Application.LoadLevel(Application.loadedLevel);
				};
			},
			delegate(InfoWindow window) {
				Fade fade = GetFadeComponent();
				fade.eventStop += delegate(Fade f)
				{
					Application.LoadLevel(menuLevel);
				};
			},
			null
		);
		
    }
    
    void ShowNextLevelWindow() {
        GameObject.FindWithTag(Tags.guiContinue).GetComponent<InfoWindow>().Show(
			delegate(InfoWindow window) {
				Fade fade = GetFadeComponent();
				fade.eventStop += delegate(Fade f)
				{
					Application.LoadLevel(nextLevelName);
				};
			},
			delegate(InfoWindow window) {
				Fade fade = GetFadeComponent();
				fade.eventStop += delegate(Fade f)
				{
					Application.LoadLevel(menuLevel);
				};
			},
			delegate(InfoWindow Window) {
				Fade fade = GetFadeComponent();
				fade.eventStop += delegate(Fade f)
				{
					Application.LoadLevel(Application.loadedLevelName);
				};
			}
		);
		
    }

	Fade GetFadeComponent()
	{
		// Creates a fresh fadeOut object on every call; callers hook eventStop so the level loads
		// only after the fade reports that it has stopped.
		GameObject obj = new GameObject("fadeOut");
		Fade fade = obj.AddComponent(typeof(Fade)) as Fade;
		fade.fadeDirection = Fade.FadeDirection.fadeOut;
		fade.transform.position = Vector3.left * 20;
		fade.color = Resources.Load(InfoWindow.resourceTextureColor, typeof(Texture2D)) as Texture2D;
		fade.skin = Resources.Load(InfoWindow.resourceGuiSkin, typeof(GUISkin)) as GUISkin;
		fade.offsetStartTime = 0.2f;
		fade.time = 0.4f;
		
		return fade;
	}
	
    void DestroyGuy() {
        
        SilencePleaseForAllParents();
		
		GameObject cam = GameObject.FindWithTag("MainCamera");
		if (cam != null) {
        	cam.GetComponent<Camerra>().enabled = false;
		}

        GameObject wave = GameObject.FindWithTag(Tags.waveMove);
        if (wave != null) {
            wave.SendMessage("StopMove");
        }
        
		SendMessage("DisconnectAll");
        // With gravity off, velocity zero and the body asleep, the body stays where Translate puts
        // it, 100 units back along its local x, and then the mesh is hidden.
        rigidbody.useGravity = false;
        rigidbody.velocity = Vector3.zero;
        rigidbody.Sleep();
        
        transform.Translate(-100, 0, 0);

		HideGuy();
    }
    
    void SilencePleaseForAllParents()
    {
        // Each component found sends SilencePlease to its GameObject, so an object carrying two of
        // these types gets the message twice; SendMessage here requires a receiver.
        MonoBehaviour[] glues = (MonoBehaviour[])FindObjectsOfType(typeof(GlueWall));
        MonoBehaviour[] slides = (MonoBehaviour[])FindObjectsOfType(typeof(SlideWall));
        MonoBehaviour[] rotates = (MonoBehaviour[])FindObjectsOfType(typeof(RotateBox));
        MonoBehaviour[] spirals = (MonoBehaviour[])FindObjectsOfType(typeof(Spiral));
        MonoBehaviour[] tracks = (MonoBehaviour[])FindObjectsOfType(typeof(Track));
        
        foreach(var s in glues) {
            s.gameObject.SendMessage("SilencePlease");        
        }
        
        foreach(var s in slides) {
            s.gameObject.SendMessage("SilencePlease");        
        }

        foreach(var s in rotates) {
            s.gameObject.SendMessage("SilencePlease");        
        }
        
        foreach(var s in spirals) {
            s.gameObject.SendMessage("SilencePlease");        
        }
        
        foreach(var s in tracks) {
            s.gameObject.SendMessage("SilencePlease");        
        }
    }
    
    public int sceneMenuIndex = 0;
    
    public string menuLevel = "menu_levels";
    
    public GUISkin skin;
    public Renderer meshRenderer;
    public Texture2D imageLife;
	public Texture2D imageDot;
    public Texture2D imageScrew;

    
    public string nextLevelName;
    public Rect position = new Rect(0,10,150,100);
    public Rect positionImgLife = new Rect(0,2,90,50);
	private Rect positionImgDot = new Rect(3,10,27,27);
    
    private int fontSize = 22;

    public bool showScrewCount = true;
    private Rect positionScrew = new Rect(680,10,130,55);
    private Rect positioScrewPoints = new Rect(717,21,70,50);        
    
    public Texture2D imagePause;
    
    private bool mHideGUI = false;
    private bool mGamePause = false;
    private bool imDie = false;
    
    private float holdPausePress = 4.2f;
    
    void OnGUI() {
        if (mHideGUI) {
            return;
        }
		
		// Skin and matrix are swapped in for drawing and restored at the end, so other OnGUI code
		// keeps its own settings.
		GUISkin oldSkin = GUI.skin;
		Matrix4x4 oldMat = GUI.matrix;

        GUI.skin = skin;
		GUI.matrix = GarvalixGUI.GetMyResolution();
		
        GUI.depth = 20;		
		
        GUI.BeginGroup(position);
		
        GUI.Label(positionImgLife, imageLife);
        
		Rect dotPos = positionImgDot;
		// Draws one dot per remaining hit, side by side: with maxHits 3 they start at x 3, 30 and
		// 57 inside the group.
		for(int i = 0; i < maxHits; i++) {
			
			GUI.Label(dotPos, imageDot);
			dotPos.x += dotPos.width;		
		}
        
        GUI.EndGroup();
        
        if (showScrewCount) {
        	
			GUI.Label(positionScrew, imageScrew);
			
            GUI.color = Color.white;
            // This sets fontSize on the assigned skin's label style itself, so it stays 32 for
            // later labels drawn with that skin.
            GUI.skin.label.fontSize = 32;
            GUI.Label(positioScrewPoints, string.Format("{0}", Screw.screwCount));
        }
        
        GUI.depth = 10;
        if (GUI.Button(new Rect(362, -1, 65, 65), imagePause)) {
            
            // The button honours the same startup hold as the pause key.
            if (holdPausePress <= 0)
                PauseSelect();
            
        }
        
		GUI.skin = oldSkin;
        GUI.matrix = oldMat;
    }
    
    public void PauseGame()
    {
        // Set by the broadcast from PauseGameObjects. It freezes Update, so the blink and stuck
        // timers stop and only the window's resume callback unpauses.
        mGamePause = true;   
    }
    
    public void UnPauseGame()
    {
        mGamePause = false;   
    }
}
