/*
 * Drives a scripted run of the game's first level with no player. Main registers three level
 * builders with Host, loads 1_level_1 and advances time in 0.02 s frames. Between waits that poll
 * the hero's components, the screw count and the windows, it queues touches, a key and clicks.
 * After every frame, Print logs each changed field of a pipe-joined state line and, every half
 * second, the hero's position and what OnGUI drew. At the end the saved PlayerPrefs values are
 * printed.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Calretro.Game.Languages;
using CalretroEngine;

/// <summary>
/// Does the host's part: registers the levels, builds 1_level_1 as its scene would hold it, and steps its frames
/// with Host calls in place of the player's taps, keys and clicks.
/// </summary>
static class Program {
	/// <summary>
	/// The hero's root object from BuildLevel; BuildNextLevel sets it to null so Print shows "-"
	/// once 1_level_2 is built.
	/// </summary>
	static GameObject mGuy;
	/// <summary>
	/// Time of the next periodic line. It starts at 0, so the first frame prints, then it steps by
	/// 0.5 rather than from Time.time, keeping lines on a 0.5 s grid.
	/// </summary>
	static float mNextPrint;
	/// <summary>
	/// The last state line Print saw. Starting empty, it splits into one element, fewer than the
	/// six fields, so the first call prints every field.
	/// </summary>
	static string mEvents = "";

	static void Main(){
		// The device's language; a machine that names none counts as an English one.
		if(Application.systemLanguage == SystemLanguage.Unknown){
			CultureInfo.CurrentUICulture = new CultureInfo("en-US");
		}
		// Host keeps levels in the order added and runs the builder only after destroying every
		// object not kept by DontDestroyOnLoad.
		Host.AddLevel("1_level_1", BuildLevel);
		Host.AddLevel("1_level_2", BuildNextLevel);
		Host.AddLevel("menu_levels", () => new GameObject("menu"));
		Application.LoadLevel("1_level_1");
		// One frame before any wait, so the requested load has built the level and mGuy is set
		// when the conditions below read it.
		Host.Step();

		// The enemy is placed at x 6 and GuyMove drives the hero right from x 0 at 5 units a
		// second, so he reaches it after about 1.2 s; the wait ends once maxHits drops below 3 or
		// after 5 s.
		RunUntil(() => GetHit().maxHits < 3, 5f);
		// In GuyMove, enabled means walking; taps are ignored by Jump and Turn until then.
		RunUntil(() => mGuy.GetComponent<GuyMove>().enabled, 3f);
		Host.Touch(200f, 240f);
		Step(0.3f);
		Host.Touch(600f, 240f);
		// GuyMove.JoinTo sets the parent and DisconnectParent clears it, so these two waits
		// bracket the time the hero is held by something.
		RunUntil(() => mGuy.transform.parent != null, 6f);
		RunUntil(() => mGuy.transform.parent == null, 3f);
		RunUntil(() => Screw.screwCount > 0, 6f);
		// Host hands the key to Input at the next Step and clears it when that frame ends, so it
		// counts for exactly one frame.
		Host.Press(KeyCode.P);
		Step(1f);
		// If InfoWindow lays its buttons out inside position, the continue button spans x
		// 200+160=360 to 440 and y 90+200=290 to 370, which holds (400, 330).
		Host.Click(400f, 330f);
		Step(0.5f);
		RunUntil(() => Find(Tags.guiContinue).enabled, 10f);
		// Camera_newGUI hides its overlay showTime seconds after OnShow (2 by default), and only
		// then is the same point clicked again.
		RunUntil(() => !Camera_newGUI.instance.isShow, 5f);
		Step(0.1f);
		Host.Click(400f, 330f);
		// nextLevelName on GuyHit names 1_level_2, the level this waits for.
		RunUntil(() => Application.loadedLevelName == "1_level_2", 3f);
		Step(0.5f);

		Console.WriteLine("PlayerPrefs:");
		Console.WriteLine("  1_level_1 = " + PlayerPrefs.GetString("1_level_1"));
		Console.WriteLine("  " + ZoneGroup.buttonUnlocked + "1_level = " + PlayerPrefs.GetInt(ZoneGroup.buttonUnlocked + "1_level"));
		Console.WriteLine("  " + TimeAtack.BEST_TIME_PREFF_KEY + " = " + PlayerPrefs.GetFloat(TimeAtack.BEST_TIME_PREFF_KEY).ToString("0.00"));
	}

	static GuyHit GetHit(){
		return mGuy.GetComponent<GuyHit>();
	}

	static InfoWindow Find(string tag){
		return GameObject.FindWithTag(tag).GetComponent<InfoWindow>();
	}

	static void RunUntil(Func<bool> done, float seconds){
		// Checks done before each frame, so a condition already true costs no frame. On timeout it
		// returns quietly, e.g. 5 s gives at most 250 frames, and the script goes on regardless.
		for(float t = 0f; t < seconds && !done(); t += 0.02f){
			Step(0.02f);
		}
	}

	static void Step(float seconds){
		// The 0.001 margin absorbs float drift: for 0.3 s, t after 15 additions is about 0.3,
		// which is not below 0.299, so exactly 15 frames run.
		for(float t = 0f; t < seconds - 0.001f; t += 0.02f){
			Host.Step();
			Print();
		}
	}

	/// <summary>
	/// Every half second the time, the hero's position and what OnGUI drew; events as they happen.
	/// </summary>
	static void Print(){
		string events = string.Format("{0}|{1}|{2}|{3}|{4}|{5}",
			Application.loadedLevelName,
			mGuy ? GetHit().maxHits.ToString() : "-",
			mGuy && mGuy.transform.parent != null ? mGuy.transform.parent.name : "",
			Screw.screwCount,
			string.Join(",", ((InfoWindow[])UnityEngine.Object.FindObjectsOfType(typeof(InfoWindow))).Where(w => w.enabled).Select(w => w.name)),
			Camera_newGUI.instance ? Camera_newGUI.instance.isShow : false);
		if(events != mEvents){
			string[] now = events.Split('|');
			string[] was = mEvents.Split('|');
			string[] labels = { "level loaded", "lives", "joined to", "screws", "windows shown", "new-GUI overlay" };
			for(int i = 0; i < now.Length; i++){
				// The length test covers the first call, when the previous line has only one field
				// and indexing it would go out of range.
				if(was.Length < now.Length || was[i] != now[i]){
					Console.WriteLine(string.Format("{0,6:0.00}  {1}: {2}", Time.time, labels[i], now[i]));
				}
			}
			mEvents = events;
		}
		if(Time.time >= mNextPrint){
			mNextPrint += 0.5f;
			Console.WriteLine(string.Format("{0,6:0.00}  hero {1}  drawn: {2}", Time.time,
				mGuy ? mGuy.transform.position.ToString() : "-", string.Join(" ", Host.Drawn)));
		}
	}

	/// <summary>
	/// A 1x1 texture whose only use is its name, which the GUI records in Host.Drawn.
	/// </summary>
	static Texture2D Art(string name){
		Texture2D t = new Texture2D(1, 1);
		t.name = name;
		return t;
	}

	/// <summary>
	/// Components are added to an active object, so each one's Awake sees only defaults; fields set
	/// on the result come afterwards.
	/// </summary>
	static GameObject Add(string name, float x, float y, params Type[] components){
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0f);
		foreach(Type t in components){
			g.AddComponent(t);
		}
		return g;
	}

	/// <summary>
	/// An object whose fields are set before its Awake, as a scene's are.
	/// </summary>
	static T Configured<T>(string name, Action<T> set) where T : Component {
		// Inactive while the component is added and set, so its Awake runs on activation with the
		// fields already in place.
		GameObject g = new GameObject(name);
		g.SetActive(false);
		T c = g.AddComponent<T>();
		set(c);
		g.SetActive(true);
		return c;
	}

	static void BuildLevel(){
		Add("game music", 0f, 0f, typeof(AudioSource)).tag = Tags.gameMusic;
		Add("languages", 0f, 0f, typeof(LanguageManager));
		GameObject cam = Add("main camera", 0f, 0f, typeof(Camera), typeof(Camerra));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		GameObject controler = new GameObject("controler");
		// Parented to the camera, so the touch area moves with it as Camerra follows the hero.
		controler.transform.parent = cam.transform;
		controler.transform.localPosition = new Vector3(0f, 0f, 5f);
		controler.AddComponent<BoxCollider>().size = new Vector3(30f, 20f, 1f);
		controler.collider.isTrigger = true;
		controler.AddComponent<ControlerPac>();

		// 60 wide and centred on x 20, so the floor runs from x -10 to 50 with its top at y 0.
		Add("floor", 20f, -0.5f, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(60f, 1f, 1f);
		foreach(string tag in new string[] { "ParticleGuyHit", "ParticleGuyScrew", "ShooterRed" }){
			Add(tag, 0f, -20f, typeof(ParticleSystem)).tag = tag;
		}
		Add("shot die", 0f, -20f, typeof(GuyShotDie));

		// A bare root for the physics and Guy scripts; the animated body is a child, and GuyHit
		// gets the child's renderer.
		mGuy = new GameObject("guy");
		mGuy.tag = Tags.guy;
		mGuy.transform.position = new Vector3(0f, 1f, 0f);
		GameObject body = Add("Hero", 0f, 1f, typeof(Animation), typeof(Renderer));
		body.transform.parent = mGuy.transform;
		mGuy.AddComponent<Rigidbody>();
		mGuy.AddComponent<SphereCollider>();
		GuyHit hit = mGuy.AddComponent<GuyHit>();
		hit.meshRenderer = body.renderer;
		hit.imageLife = Art("life");
		hit.imageDot = Art("dot");
		hit.imageScrew = Art("screw");
		hit.imagePause = Art("pause");
		hit.nextLevelName = "1_level_2";
		mGuy.AddComponent<GuyAnim>();
		mGuy.AddComponent<GuyBubleRotate>();
		mGuy.AddComponent<GuyMove>();
		mGuy.AddComponent<GuyJumper>();
		mGuy.AddComponent<GuySound>();

		// The timer is set before Awake, but the position only after, since Configured has already
		// activated the object.
		Configured<Enemy>("enemy", e => e.timeActive = 10f).transform.position = new Vector3(6f, 0.5f, 0f);
		GameObject screw = Add("screw", 24f, 1f, typeof(Screw));
		screw.collider.isTrigger = true;
		screw.rigidbody.useGravity = false;
		Add("screw count", 0f, -20f, typeof(ScrewCount)).GetComponent<ScrewCount>().count = 1;
		GameObject bubble = Add("bubble", 14f, 1.5f);
		// GuyJumper.BubleShotIn launches along rotation × right × 7, so 45° gives a velocity of
		// about (4.95, 4.95, 0).
		bubble.transform.rotation = Quaternion.Euler(0f, 0f, 45f);
		bubble.AddComponent<SphereCollider>().radius = 1f;
		bubble.collider.isTrigger = true;
		bubble.AddComponent<GoZone>();
		Add("exit", 32f, 1f, typeof(BoxCollider), typeof(Exiter));

		Add("window screw", 0f, -20f, typeof(WindowScew));
		Add("time", 0f, -20f, typeof(TimeAtack));
		Window("pause", InfoWindow.Type.pause);
		Window("failed", InfoWindow.Type.failed);
		Window("continue", InfoWindow.Type.continues);
		GameObject overlay = Add("new GUI", 0f, -20f, typeof(Camera_newGUI));
		// A child of the overlay, which Camera_newGUI.Start deactivates and shows only during
		// OnShow.
		Add("overlay", 0f, -20f).transform.parent = overlay.transform;
		Configured<Fade>("fade", f => { f.offsetStartTime = 0.5f; f.time = 1f; });
	}

	static void Window(string name, InfoWindow.Type type){
		// The three windows share every texture and rect; only type differs.
		Configured<InfoWindow>(name, w => {
			w.type = type;
			w.skin = new GUISkin();
			w.texBacground = Art("background");
			w.texButtonExit = Art("exit");
			w.texButtonContinue = Art("continue");
			w.texReply = Art("reply");
			w.texScrew = Art("screw");
			w.position = new Rect(200f, 90f, 400f, 300f);
			w.positionName = new Rect(0f, 10f, 400f, 40f);
			w.positionScrew = new Rect(120f, 100f, 60f, 60f);
			w.positionLabelScew = new Rect(200f, 110f, 120f, 40f);
			w.positionButtonExit = new Rect(40f, 200f, 80f, 80f);
			w.positionButtonContinue = new Rect(160f, 200f, 80f, 80f);
			w.positionReply = new Rect(280f, 200f, 80f, 80f);
		});
	}

	/// <summary>
	/// The level holds only a camera and a floor, with no hero, so mGuy is cleared.
	/// </summary>
	static void BuildNextLevel(){
		mGuy = null;
		GameObject cam = Add("main camera", 0f, 0f, typeof(Camera));
		cam.tag = "MainCamera";
		Add("floor", 0f, -0.5f, typeof(BoxCollider));
	}
}
