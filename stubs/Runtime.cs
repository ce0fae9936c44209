// Stand-in for the Unity engine: time, screen, input, resources, levels, player prefs, coroutine waits and the console.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

/// <summary>
/// Time, screen, input, level and preference values are static members held in memory, and input
/// comes from the sTouches and sKeys fields rather than from a device.
/// </summary>
public class Time {
	public static float deltaTime { get; internal set; }
	public static float time { get; internal set; }
}

public class Screen {
	public static int width { get; private set; } = 800;
	public static int height { get; private set; } = 480;

	/// <summary>
	/// The fullscreen argument is ignored in this stub, unlike Unity, which applies it.
	/// </summary>
	public static void SetResolution(int width, int height, bool fullscreen){
		Screen.width = width;
		Screen.height = height;
	}
}

public enum TouchPhase {
	Began,
	Moved,
	Stationary,
	Ended,
	Canceled
}

public struct Touch {
	public TouchPhase phase;
	public Vector2 position;
}

public enum KeyCode {
	None,
	A,
	P,
	Escape
}

public class Input {
	internal static Touch[] sTouches = new Touch[0];
	internal static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode>();

	public static Touch[] touches { get { return sTouches; } }

	public static bool GetKey(KeyCode key){
		return sKeys.Contains(key);
	}

	/// <summary>
	/// True on every frame the key is in sKeys, the same as GetKey, whereas Unity gives true only
	/// on the frame the key goes down.
	/// </summary>
	public static bool GetKeyDown(KeyCode key){
		return sKeys.Contains(key);
	}
}

public class Resources {
	/// <summary>
	/// The file under Resources/ beside the running assemblies whose name without extension is path.
	/// </summary>
	public static Object Load(string path){
		string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
		string dirName = Path.GetDirectoryName(Path.Combine(dir, path));
		if(!Directory.Exists(dirName)) return null;
		string file = Directory.GetFiles(dirName).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
		if(file == null) return null;
		Object res = null;
		switch(Path.GetExtension(file).ToLowerInvariant()){
		case ".xml":
		case ".txt":
			res = new TextAsset(File.ReadAllText(file));
			break;
		case ".wav":
		case ".ogg":
			res = new AudioClip();
			break;
		case ".png":
			byte[] png = File.ReadAllBytes(file);
			res = new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
			break;
		case ".guiskin":
			res = new GUISkin();
			break;
		}
		if(res != null) res.name = Path.GetFileName(path);
		return res;
	}

	public static Object Load(string path, Type systemTypeInstance){
		Object res = Load(path);
		return systemTypeInstance.IsInstanceOfType(res) ? res : null;
	}
}

public enum Space {
	World,
	Self
}

public class AsyncOperation {
	public bool isDone { get; internal set; }
	public float progress { get; internal set; }
}

public enum SystemLanguage {
	English,
	Russian,
	Unknown
}

public class Application {
	public static string loadedLevelName { get; internal set; } = "";
	public static int loadedLevel { get; internal set; }
	public static bool isLoadingLevel { get { return Host.sPendingLevel >= 0; } }

	public static SystemLanguage systemLanguage {
		get {
			CultureInfo c = CultureInfo.CurrentUICulture;
			while(!c.IsNeutralCulture && c.Parent != c && !c.Equals(CultureInfo.InvariantCulture)) c = c.Parent;
			SystemLanguage l;
			return Enum.TryParse(c.EnglishName, out l) ? l : SystemLanguage.Unknown;
		}
	}

	public static void LoadLevel(string name){
		LoadLevel(Host.sLevels.FindIndex(l => l.Key == name), name);
	}

	public static void LoadLevel(int index){
		LoadLevel(index < Host.sLevels.Count ? index : -1, index.ToString());
	}

	static void LoadLevel(int index, string name){
		if(index < 0){
			Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return;
		}
		Host.sPendingLevel = index;
	}

	public static AsyncOperation LoadLevelAdditiveAsync(string levelName){
		AsyncOperation op = new AsyncOperation();
		Host.sAdditive.Add(Tuple.Create(levelName, op));
		return op;
	}
}

/// <summary>
/// Values live only in memory and are lost when the process ends, unlike Unity, which writes them
/// to disk.
/// </summary>
public class PlayerPrefs {
	internal static readonly Dictionary<string, object> sValues = new Dictionary<string, object>();

	static T Get<T>(string key, T defaultValue){
		object v;
		return sValues.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
	}

	public static int GetInt(string key){ return Get(key, 0); }
	public static int GetInt(string key, int defaultValue){ return Get(key, defaultValue); }
	public static void SetInt(string key, int value){ sValues[key] = value; }
	public static float GetFloat(string key){ return Get(key, 0f); }
	public static float GetFloat(string key, float defaultValue){ return Get(key, defaultValue); }
	public static void SetFloat(string key, float value){ sValues[key] = value; }
	public static string GetString(string key){ return Get(key, ""); }
	public static string GetString(string key, string defaultValue){ return Get(key, defaultValue); }
	public static void SetString(string key, string value){ sValues[key] = value; }
	public static void DeleteAll(){ sValues.Clear(); }
}

public class WaitForSeconds {
	internal readonly float seconds;

	public WaitForSeconds(float seconds){
		this.seconds = seconds;
	}
}

public class Debug {
	public static void Log(object message){
		Console.WriteLine(message);
	}

	public static void LogError(object message){
		Console.WriteLine(message);
	}
}
}
