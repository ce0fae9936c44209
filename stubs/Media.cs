// Stand-in for the Unity engine: camera, sound, animation, particles, renderers, texts and assets. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine {

/// <summary>
/// Camera.main takes the first active object tagged MainCamera and gives null when that object's
/// camera is disabled, whereas Unity returns the first enabled camera with that tag.
/// </summary>
public class Camera : Behaviour {
	public float orthographicSize = 5f;

	public static Camera main {
		get {
			GameObject g = GameObject.FindWithTag("MainCamera");
			Camera c = g != null ? g.camera : null;
			return c != null && c.enabled ? c : null;
		}
	}

	/// <summary>
	/// Orthographic: screen pixels from the bottom-left to a ray along the camera's forward.
	/// </summary>
	public Ray ScreenPointToRay(Vector3 position){
		float halfHeight = orthographicSize;
		float halfWidth = halfHeight * Screen.width / Screen.height;
		float dx = (position.x / Screen.width * 2f - 1f) * halfWidth;
		float dy = (position.y / Screen.height * 2f - 1f) * halfHeight;
		Quaternion q = transform.rotation;
		return new Ray(transform.position + q * new Vector3(dx, dy, 0f), q * Vector3.forward);
	}
}

public class AudioClip : Object {
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public bool loop;
	public bool playOnAwake = true;
	public float volume = 1f;
	public bool mute;
	bool mPlaying;

	public bool isPlaying { get { return mPlaying && enabled; } }

	public void Play(){
		mPlaying = enabled;
	}

	public void Stop(){
		mPlaying = false;
	}
}

public class AnimationState {
	public float speed = 1f;
}

public class Animation : Behaviour {
	public bool playAutomatically = true;
	readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
	string mClip;
	bool mPlaying;

	public AnimationState this[string name] {
		get {
			if(!mStates.ContainsKey(name)) mStates[name] = new AnimationState();
			return mStates[name];
		}
	}

	public bool isPlaying { get { return mPlaying; } }

	public bool IsPlaying(string name){
		return mPlaying && mClip == name;
	}

	public bool Play(){
		mPlaying = true;
		return true;
	}

	/// <summary>
	/// Returns true for any name in this stub, unlike Unity, which returns false when no clip of
	/// that name exists.
	/// </summary>
	public bool Play(string animation){
		mClip = animation;
		mPlaying = true;
		return true;
	}

	public void Stop(){
		mPlaying = false;
	}
}

public class ParticleSystem : Component {
	bool mPlaying;

	public bool isPlaying { get { return mPlaying; } }

	public void Play(){
		mPlaying = true;
	}
}

public class Renderer : Component {
	public bool enabled = true;
}

public class TextMesh : Component {
	public string text = "";
}

public class TextAsset : Object {
	public TextAsset(string text){
		this.text = text;
	}

	public readonly string text;
}

public class Texture : Object {
}

public class Texture2D : Texture {
	public Texture2D(int width, int height){
		this.width = width;
		this.height = height;
	}

	public readonly int width, height;
}

public class Font : Object {
	public Font(string name){
		this.name = name;
	}
}
}

namespace UnityEngine.UI {

public class Text : Component {
	public string text = "";
}
}
