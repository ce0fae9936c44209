using System.Globalization;
using UnityEngine;
using Calretro.Game.Languages;
using CalretroEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Puts together what a level's scene holds, as the tests need it.
/// </summary>
static class Level {
	public static GameObject Add(string name, float x, float y, params System.Type[] components){
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0f);
		foreach(System.Type t in components){
			g.AddComponent(t);
		}
		return g;
	}

	/// <summary>
	/// A component whose fields are set before its Awake, as a scene's are.
	/// </summary>
	public static T Configured<T>(string name, System.Action<T> set) where T : Component {
		GameObject g = new GameObject(name);
		g.SetActive(false);
		T c = g.AddComponent<T>();
		set(c);
		g.SetActive(true);
		return c;
	}

	/// <summary>
	/// Camera with music and the touch controller across the screen, and LanguageManager.
	/// </summary>
	public static ControlerPac Base(){
		CultureInfo.CurrentUICulture = new CultureInfo("en-US");
		GameObject music = new GameObject("music");
		music.tag = Tags.gameMusic;
		music.AddComponent<AudioSource>();
		Add("languages", 0f, 0f, typeof(LanguageManager));
		GameObject cam = Add("camera", 0f, 0f, typeof(Camera), typeof(Camerra));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		GameObject controler = new GameObject("controler");
		controler.transform.parent = cam.transform;
		controler.transform.localPosition = new Vector3(0f, 0f, 5f);
		controler.AddComponent<BoxCollider>().size = new Vector3(30f, 20f, 1f);
		controler.collider.isTrigger = true;
		return controler.AddComponent<ControlerPac>();
	}

	public static GameObject Hero(float x, float y){
		GameObject hero = new GameObject("guy");
		hero.tag = Tags.guy;
		hero.transform.position = new Vector3(x, y, 0f);
		GameObject body = Add("Hero", x, y, typeof(Animation), typeof(Renderer));
		body.transform.parent = hero.transform;
		hero.AddComponent<Rigidbody>();
		hero.AddComponent<SphereCollider>();
		hero.AddComponent<GuyHit>().meshRenderer = body.renderer;
		hero.AddComponent<GuyAnim>();
		hero.AddComponent<GuyBubleRotate>();
		hero.AddComponent<GuyMove>();
		hero.AddComponent<GuyJumper>();
		hero.AddComponent<GuySound>();
		return hero;
	}

	public static GameObject Floor(float x, float y, float width){
		GameObject floor = Add("floor", x, y, typeof(BoxCollider));
		(floor.collider as BoxCollider).size = new Vector3(width, 1f, 1f);
		return floor;
	}

	/// <summary>
	/// The base, the hero standing on a long floor at y 0.
	/// </summary>
	public static GameObject Run(){
		Base();
		Floor(0f, -0.5f, 400f);
		return Hero(0f, 0.5f);
	}

	public static Texture2D Art(string name){
		Texture2D t = new Texture2D(1, 1);
		t.name = name;
		return t;
	}

	/// <summary>
	/// Run() with the HUD art, the particles, the windows, the overlay and the level's other GUI objects.
	/// </summary>
	public static GameObject Full(){
		GameObject hero = Run();
		GuyHit hit = hero.GetComponent<GuyHit>();
		hit.imageLife = Art("life");
		hit.imageDot = Art("dot");
		hit.imageScrew = Art("screw");
		hit.imagePause = Art("pause");
		hit.nextLevelName = "1_level_2";
		foreach(string tag in new string[] { "ParticleGuyHit", "ParticleGuyScrew", "ShooterRed", "ShooterGreen" }){
			Add(tag, 0f, -20f, typeof(ParticleSystem)).tag = tag;
		}
		Add("shot die", 0f, -20f, typeof(GuyShotDie));
		Add("window screw", 0f, -20f, typeof(WindowScew));
		Add("time", 0f, -20f, typeof(TimeAtack));
		Window("pause", InfoWindow.Type.pause);
		Window("failed", InfoWindow.Type.failed);
		Window("continue", InfoWindow.Type.continues);
		Add("overlay", 0f, -20f, typeof(Camera_newGUI)).GetComponent<Camera_newGUI>().showTime = 1f;
		return hero;
	}

	/// <summary>
	/// Window of 400 x 300 at (200, 90): exit, continue and reply buttons centred at x 280, 400 and 520, y 330.
	/// </summary>
	public static InfoWindow Window(string name, InfoWindow.Type type){
		return Configured<InfoWindow>(name, w => {
			w.type = type;
			w.skin = new GUISkin();
			w.texButtonExit = Art("exit");
			w.texButtonContinue = Art("continue");
			w.texReply = Art("reply");
			w.position = new Rect(200f, 90f, 400f, 300f);
			w.positionButtonExit = new Rect(40f, 200f, 80f, 80f);
			w.positionButtonContinue = new Rect(160f, 200f, 80f, 80f);
			w.positionReply = new Rect(280f, 200f, 80f, 80f);
		});
	}

	public static InfoWindow Shown(string tag){
		InfoWindow w = GameObject.FindWithTag(tag).GetComponent<InfoWindow>();
		return w.enabled ? w : null;
	}

	/// <summary>
	/// Levels "1_level_1", "1_level_2" and "menu_levels"; "1_level_1" is built by build and loaded.
	/// </summary>
	public static void Levels(System.Action build){
		Host.AddLevel("1_level_1", build);
		Host.AddLevel("1_level_2", () => new GameObject("next"));
		Host.AddLevel("menu_levels", () => new GameObject("menu"));
		Application.LoadLevel("1_level_1");
		Host.Step();
	}
}
