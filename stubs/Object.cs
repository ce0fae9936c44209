// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

/// <summary>
/// Every GameObject built is added to the static sAll list, which Find, FindWithTag,
/// FindObjectsOfType and the physics step search in creation order, and engine messages such as
/// Awake and OnEnable are passed by name to Host.Call.
/// </summary>
public class Object {
	string mName;
	internal bool mDestroyed;
	internal bool mDontDestroy;

	public virtual string name {
		get { return mName; }
		set { mName = value; }
	}

	public static implicit operator bool(Object o){
		return !((object)o == null || o.mDestroyed);
	}

	public static bool operator ==(Object a, Object b){
		bool aNull = !a, bNull = !b;
		if(aNull || bNull) return aNull && bNull;
		return ReferenceEquals(a, b);
	}

	public static bool operator !=(Object a, Object b){
		return !(a == b);
	}

	public override bool Equals(object o){
		return o is Object && this == (Object)o;
	}

	public override int GetHashCode(){
		return base.GetHashCode();
	}

	/// <summary>
	/// Returns the bare name, unlike Unity, which also appends the type in parentheses.
	/// </summary>
	public override string ToString(){
		return name;
	}

	public static void Destroy(Object obj){
		Destroy(obj, 0f);
	}

	public static void Destroy(Object obj, float t){
		if(obj) Host.Schedule(obj, t);
	}

	public static void DontDestroyOnLoad(Object obj){
		Component c = obj as Component;
		GameObject g = c != null ? c.gameObject : obj as GameObject;
		if(g) g.transform.root.gameObject.mDontDestroy = true;
	}

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
		if(!original) throw new ArgumentException("The Object you want to instantiate is null.");
		Component c = original as Component;
		GameObject source = c != null ? c.gameObject : (GameObject)original;
		// Clone copies every instance field of each component, private ones included, and keeps
		// references as they are, so a field that pointed into the original still points there;
		// Unity copies only serialized fields and remaps references inside the copied hierarchy.
		GameObject copy = source.Clone(null);
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		if(copy.activeInHierarchy) copy.RunAwake();
		if(c == null) return copy;
		return copy.GetComponent(original.GetType());
	}

	public static Object[] FindObjectsOfType(Type type){
		IEnumerable<Object> found;
		if(type == typeof(GameObject)){
			found = GameObject.sAll.Where(g => g.activeInHierarchy);
		}else {
			found = GameObject.sAll.Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents).Where(type.IsInstanceOfType);
		}
		Object[] list = found.ToArray();
		Array res = Array.CreateInstance(type, list.Length);
		Array.Copy(list, res, list.Length);
		return (Object[])res;
	}
}

public enum SendMessageOptions {
	RequireReceiver,
	DontRequireReceiver
}

public sealed class GameObject : Object {
	internal static readonly List<GameObject> sAll = new List<GameObject>();
	internal readonly List<Component> mComponents = new List<Component>();
	Transform mTransform;
	bool mActive = true;

	public string tag = "Untagged";

	public GameObject() : this("New Game Object") {
	}

	public GameObject(string name){
		this.name = name;
		sAll.Add(this);
		mTransform = (Transform)AddComponent(typeof(Transform));
	}

	public Transform transform { get { return mTransform; } }
	public bool activeSelf { get { return mActive; } }
	public GameObject gameObject { get { return this; } }

	internal bool activeInHierarchy {
		get { return !mDestroyed && mActive && (mTransform == null || mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
	}

	/// <summary>
	/// Components added while the object was inactive get their Awake when it becomes active, as in Unity.
	/// </summary>
	public void SetActive(bool value){
		// Only Awake is run on activation in this stub, unlike Unity, which also calls OnEnable on
		// enabled behaviours.
		mActive = value;
		if(activeInHierarchy) RunAwake();
	}

	public Collider collider { get { return GetComponent<Collider>(); } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public Animation animation { get { return GetComponent<Animation>(); } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Camera camera { get { return GetComponent<Camera>(); } }

	public T AddComponent<T>() where T : Component {
		return (T)AddComponent(typeof(T));
	}

	public Component AddComponent(Type type){
		Component c = Attach(type);
		if(activeInHierarchy) Wake(c);
		return c;
	}

	Component Attach(Type type){
		foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)){
			foreach(Type t in r.types){
				if(GetComponent(t) == null) AddComponent(t);
			}
		}
		Component c = (Component)Activator.CreateInstance(type, true);
		c.mGameObject = this;
		mComponents.Add(c);
		Host.Added(c);
		return c;
	}

	public T GetComponent<T>() where T : Component {
		return (T)GetComponent(typeof(T));
	}

	public Component GetComponent(Type type){
		return mComponents.FirstOrDefault(c => !c.mDestroyed && type.IsInstanceOfType(c));
	}

	public static GameObject FindWithTag(string tag){
		return sAll.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
	}

	public static GameObject Find(string name){
		return sAll.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public void SendMessage(string methodName){
		SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
	}

	public void SendMessage(string methodName, SendMessageOptions options){
		SendMessage(methodName, null, options);
	}

	public void SendMessage(string methodName, object value){
		SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
	}

	public void SendMessage(string methodName, object value, SendMessageOptions options){
		bool received = false;
		foreach(Component c in mComponents.ToArray()){
			if(c is MonoBehaviour && !c.mDestroyed){
				received |= Host.Call(c, methodName, value, value != null);
			}
		}
		if(!received && options == SendMessageOptions.RequireReceiver){
			Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	internal GameObject Clone(Transform parent){
		GameObject g = new GameObject(name + "(Clone)");
		g.tag = tag;
		g.mActive = mActive;
		g.transform.parent = parent;
		g.transform.localPosition = transform.localPosition;
		g.transform.localRotation = transform.localRotation;
		g.transform.localScale = transform.localScale;
		foreach(Component c in mComponents){
			if(c is Transform || c.mDestroyed) continue;
			Component n = (Component)Activator.CreateInstance(c.GetType(), true);
			for(Type t = c.GetType(); t != typeof(Component); t = t.BaseType){
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)){
					f.SetValue(n, f.GetValue(c));
				}
			}
			n.mGameObject = g;
			g.mComponents.Add(n);
			Host.Added(n);
		}
		foreach(Transform child in transform){
			child.gameObject.Clone(g.transform);
		}
		return g;
	}

	internal void RunAwake(){
		foreach(Component c in mComponents.ToArray()){
			Wake(c);
		}
		foreach(Transform child in transform){
			if(child.gameObject.mActive) child.gameObject.RunAwake();
		}
	}

	static void Wake(Component c){
		if(c.mAwoken) return;
		c.mAwoken = true;
		Host.Call(c, "Awake");
	}

	internal void DestroyNow(){
		if(mDestroyed) return;
		foreach(Transform child in transform){
			child.gameObject.DestroyNow();
		}
		mDestroyed = true;
		foreach(Component c in mComponents){
			c.mDestroyed = true;
		}
		transform.parent = null;
		sAll.Remove(this);
	}
}

public class Component : Object {
	internal GameObject mGameObject;
	internal bool mStarted;
	internal bool mAwoken;

	public GameObject gameObject { get { return mGameObject; } }
	public Transform transform { get { return mGameObject.transform; } }

	public string tag {
		get { return mGameObject.tag; }
		set { mGameObject.tag = value; }
	}

	public override string name {
		get { return mGameObject.name; }
		set { mGameObject.name = value; }
	}

	public Collider collider { get { return mGameObject.collider; } }
	public Rigidbody rigidbody { get { return mGameObject.rigidbody; } }
	public AudioSource audio { get { return mGameObject.audio; } }
	public Animation animation { get { return mGameObject.animation; } }
	public Renderer renderer { get { return mGameObject.renderer; } }
	public Camera camera { get { return mGameObject.camera; } }

	public T GetComponent<T>() where T : Component {
		return mGameObject.GetComponent<T>();
	}

	public Component GetComponent(Type type){
		return mGameObject.GetComponent(type);
	}

	public void SendMessage(string methodName){
		mGameObject.SendMessage(methodName);
	}

	public void SendMessage(string methodName, SendMessageOptions options){
		mGameObject.SendMessage(methodName, options);
	}

	public void SendMessage(string methodName, object value){
		mGameObject.SendMessage(methodName, value);
	}

	public void SendMessage(string methodName, object value, SendMessageOptions options){
		mGameObject.SendMessage(methodName, value, options);
	}
}

public class Behaviour : Component {
	bool mEnabled = true;

	public bool enabled {
		get { return mEnabled; }
		set {
			if(mEnabled == value) return;
			mEnabled = value;
			// Sent even while the GameObject is inactive in this stub, unlike Unity, which calls
			// OnEnable and OnDisable only on objects active in the hierarchy.
			Host.Call(this, value ? "OnEnable" : "OnDisable");
		}
	}
}

public class MonoBehaviour : Behaviour {
	/// <summary>
	/// Returns nothing in this stub, unlike Unity, which returns a Coroutine that can be yielded on
	/// or stopped.
	/// </summary>
	public void StartCoroutine(IEnumerator routine){
		Host.StartCoroutine(this, routine);
	}

	public void Invoke(string methodName, float time){
		Host.Invoke(this, methodName, time);
	}
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public class RequireComponent : Attribute {
	internal readonly Type[] types;

	public RequireComponent(Type type){
		types = new Type[] { type };
	}

	public RequireComponent(Type type, Type type2){
		types = new Type[] { type, type2 };
	}
}

[AttributeUsage(AttributeTargets.Class)]
public class AddComponentMenu : Attribute {
	public AddComponentMenu(string menuName){
		this.menuName = menuName;
	}

	public readonly string menuName;
}

[AttributeUsage(AttributeTargets.Field)]
public class TooltipAttribute : Attribute {
	public TooltipAttribute(string tooltip){
		this.tooltip = tooltip;
	}

	public readonly string tooltip;
}
}
