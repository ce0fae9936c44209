// Stand-in for the Unity engine: the immediate-mode GUI. It draws nothing: Host.Drawn keeps what was drawn, and Host.Click presses buttons.
using System.Collections.Generic;

namespace UnityEngine {

public class GUIStyleState {
	public Texture2D background;
}

public class GUIStyle {
	public GUIStyleState normal = new GUIStyleState();
	public int fontSize;
	public Font font;
}

public class GUISkin : Object {
	public GUIStyle box = new GUIStyle();
	public GUIStyle label = new GUIStyle();
	public GUIStyle button = new GUIStyle();
}

public class GUIContent {
	public string text = "";
}

public class GUI {
	static readonly GUISkin sDefaultSkin = new GUISkin();
	static GUISkin sSkin;
	static readonly Stack<Vector2> sGroups = new Stack<Vector2>();

	public static Matrix4x4 matrix = Matrix4x4.identity;
	public static Color color = Color.white;
	public static int depth;

	public static GUISkin skin {
		get { return sSkin != null ? sSkin : sDefaultSkin; }
		set { sSkin = value; }
	}

	internal static void Begin(){
		sSkin = null;
		matrix = Matrix4x4.identity;
		color = Color.white;
		sGroups.Clear();
	}

	public static void Label(Rect position, string text){
		Host.Drawn.Add(text);
	}

	/// <summary>
	/// The style is ignored here; Unity draws with it.
	/// </summary>
	public static void Label(Rect position, string text, GUIStyle style){
		Host.Drawn.Add(text);
	}

	public static void Label(Rect position, Texture image){
		if(image != null) Host.Drawn.Add(image.name);
	}

	/// <summary>
	/// True when this frame's Host.Click lies inside the rect, rather than on Unity's mouse-up
	/// event.
	/// </summary>
	public static bool Button(Rect position, string text){
		Host.Drawn.Add("[" + text + "]");
		return Clicked(position);
	}

	public static bool Button(Rect position, Texture image){
		return Button(position, image != null ? image.name : "");
	}

	public static void Box(Rect position, GUIContent content){
	}

	public static void Box(Rect position, string text){
	}

	/// <summary>
	/// Only offsets later rects; unlike Unity, nothing is clipped to the group.
	/// </summary>
	public static void BeginGroup(Rect position){
		Vector2 o = sGroups.Count > 0 ? sGroups.Peek() : new Vector2(0f, 0f);
		sGroups.Push(new Vector2(o.x + position.x, o.y + position.y));
	}

	public static void EndGroup(){
		sGroups.Pop();
	}

	/// <summary>
	/// True when this frame's click lies inside the rect placed through the open groups and GUI.matrix.
	/// </summary>
	static bool Clicked(Rect r){
		if(Host.sClick == null) return false;
		Vector2 o = sGroups.Count > 0 ? sGroups.Peek() : new Vector2(0f, 0f);
		Vector3 min = matrix.MultiplyPoint3x4(new Vector3(o.x + r.x, o.y + r.y, 0f));
		Vector3 max = matrix.MultiplyPoint3x4(new Vector3(o.x + r.x + r.width, o.y + r.y + r.height, 0f));
		Vector2 c = Host.sClick.Value;
		return c.x >= min.x && c.x <= max.x && c.y >= min.y && c.y <= max.y;
	}
}

/// <summary>
/// Gizmos draw in the editor only, which no player calls.
/// </summary>
public class Gizmos {
	public static Color color;

	public static void DrawWireCube(Vector3 center, Vector3 size){
	}

	public static void DrawLine(Vector3 from, Vector3 to){
	}
}
}
