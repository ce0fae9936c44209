// Stand-in for the Unity engine: the host's part, what Unity itself does each frame, called by the example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

public static class Host {
	class Routine {
		public MonoBehaviour owner;
		public IEnumerator routine;
		public double resume;
		public int frame;
	}

	internal static readonly List<KeyValuePair<string, Action>> sLevels = new List<KeyValuePair<string, Action>>();
	internal static readonly List<Tuple<string, AsyncOperation>> sAdditive = new List<Tuple<string, AsyncOperation>>();
	internal static int sPendingLevel = -1;
	internal static Vector2? sClick;
	static Vector2? sNextClick;
	static readonly List<Touch> sNextTouches = new List<Touch>();
	static readonly HashSet<KeyCode> sNextKeys = new HashSet<KeyCode>();
	static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
	static readonly List<Routine> sRoutines = new List<Routine>();
	static readonly List<Tuple<MonoBehaviour, string, double>> sInvokes = new List<Tuple<MonoBehaviour, string, double>>();
	static readonly List<Tuple<Object, double>> sDestroys = new List<Tuple<Object, double>>();
	static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
	static double sTime;
	static int sFrame;

	/// <summary>
	/// What OnGUI drew in the last frame: a label's text or its texture's name, a button as [its texture's name or text].
	/// </summary>
	public static List<string> Drawn { get; } = new List<string>();

	public static void AddLevel(string name, Action build){
		sLevels.Add(new KeyValuePair<string, Action>(name, build));
	}

	public static void Touch(float x, float y){
		sNextTouches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) });
	}

	public static void Press(KeyCode key){
		sNextKeys.Add(key);
	}

	public static void Click(float x, float y){
		sNextClick = new Vector2(x, y);
	}

	public static void Run(float seconds){
		for(double t = 0; t < seconds - 1E-4; t += 0.02f){
			Step(0.02f);
		}
	}

	public static void Step(float deltaTime = 0.02f){
		sFrame++;
		sTime += deltaTime;
		Time.time = (float)sTime;
		Time.deltaTime = deltaTime;
		Input.sTouches = sNextTouches.ToArray();
		sNextTouches.Clear();
		Input.sKeys.UnionWith(sNextKeys);
		sNextKeys.Clear();
		sClick = sNextClick;
		sNextClick = null;

		foreach(var load in sAdditive.ToArray()){
			sAdditive.Remove(load);
			// An additive load completes within one Step here, unlike Unity's asynchronous load,
			// which spreads over frames.
			sLevels.First(l => l.Key == load.Item1).Value();
			load.Item2.progress = 1f;
			load.Item2.isDone = true;
		}
		sBehaviours.RemoveAll(b => b.mDestroyed);
		foreach(MonoBehaviour b in sBehaviours.ToArray()){
			if(Live(b)) Begin(b);
		}
		Phase("FixedUpdate");
		// One physics step per frame with that frame's deltaTime, whereas Unity runs FixedUpdate
		// and physics on a fixed timestep, possibly several times a frame.
		Physics.Simulate(deltaTime);
		Phase("Update");
		foreach(Routine r in sRoutines.ToArray()){
			if(!Live(r.owner, false)){
				sRoutines.Remove(r);
			}else if(r.frame < sFrame && sTime >= r.resume - 1E-5 && !Advance(r)){
				sRoutines.Remove(r);
			}
		}
		foreach(var i in sInvokes.ToArray()){
			if(sTime < i.Item3 - 1E-5) continue;
			sInvokes.Remove(i);
			if(i.Item1) Call(i.Item1, i.Item2);
		}
		Phase("LateUpdate");
		Drawn.Clear();
		Phase("OnGUI");
		EndFrame();
	}

	static void EndFrame(){
		if(sPendingLevel >= 0){
			int index = sPendingLevel;
			GameObject[] kept = GameObject.sAll.Where(g => g.transform.root.gameObject.mDontDestroy).ToArray();
			foreach(GameObject g in GameObject.sAll.Except(kept).ToArray()){
				g.DestroyNow();
			}
			Application.loadedLevelName = sLevels[index].Key;
			Application.loadedLevel = index;
			sLevels[index].Value();
			sPendingLevel = -1;
			// Only objects kept from the old level get OnLevelWasLoaded here; Unity also sends it
			// to the scripts of the new level.
			foreach(GameObject g in kept){
				foreach(Component c in g.mComponents.ToArray()){
					Call(c, "OnLevelWasLoaded", index, true);
				}
			}
		}
		foreach(var d in sDestroys.ToArray()){
			if(sTime < d.Item2 - 1E-5) continue;
			sDestroys.Remove(d);
			GameObject g = d.Item1 as GameObject;
			if(g != null) g.DestroyNow();
			else d.Item1.mDestroyed = true;
		}
		Input.sTouches = new Touch[0];
		Input.sKeys.Clear();
		sClick = null;
	}

	/// <summary>
	/// Every object gone, the clock at 0, input and PlayerPrefs cleared, no levels.
	/// </summary>
	public static void Reset(){
		foreach(GameObject g in GameObject.sAll.ToArray()){
			g.DestroyNow();
		}
		sBehaviours.Clear();
		sRoutines.Clear();
		sInvokes.Clear();
		sDestroys.Clear();
		sLevels.Clear();
		sAdditive.Clear();
		sPendingLevel = -1;
		sNextTouches.Clear();
		sNextKeys.Clear();
		sNextClick = null;
		Input.sTouches = new Touch[0];
		Input.sKeys.Clear();
		sClick = null;
		Drawn.Clear();
		sTime = 0;
		sFrame = 0;
		Time.time = 0f;
		Time.deltaTime = 0f;
		PlayerPrefs.DeleteAll();
		Application.loadedLevelName = "";
		Application.loadedLevel = 0;
		Screen.SetResolution(800, 480, false);
		Physics.Reset();
	}

	static bool Live(MonoBehaviour b, bool needEnabled = true){
		return !b.mDestroyed && b.gameObject.activeInHierarchy && (b.enabled || !needEnabled);
	}

	static void Begin(MonoBehaviour b){
		if(b.mStarted) return;
		b.mStarted = true;
		MethodInfo m = Find(b.GetType(), "Start", null, false);
		IEnumerator routine = m != null ? Invoke(m, b, null) as IEnumerator : null;
		if(routine != null) StartCoroutine(b, routine);
	}

	static void Phase(string message){
		foreach(MonoBehaviour b in sBehaviours.ToArray()){
			if(!Live(b) || Find(b.GetType(), message, null, false) == null) continue;
			Begin(b);
			if(!Live(b)) continue;
			if(message == "OnGUI") GUI.Begin();
			Call(b, message);
		}
	}

	internal static void Added(Component c){
		MonoBehaviour b = c as MonoBehaviour;
		if(b != null) sBehaviours.Add(b);
	}

	internal static bool Call(Component c, string name){
		return Call(c, name, null, false);
	}

	/// <summary>
	/// Calls the script's method of that name, of any access, taking the overload whose parameter accepts arg.
	/// </summary>
	internal static bool Call(Component c, string name, object arg, bool hasArg){
		MethodInfo m = Find(c.GetType(), name, arg, hasArg);
		if(m == null) return false;
		Invoke(m, c, m.GetParameters().Length == 1 ? new object[] { arg } : null);
		return true;
	}

	static object Invoke(MethodInfo m, object target, object[] args){
		try {
			return m.Invoke(target, args);
		}catch(TargetInvocationException e){
			// A script's exception leaves Step here and ends the frame, whereas Unity logs it and
			// carries on.
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			throw;
		}
	}

	static MethodInfo Find(Type type, string name, object arg, bool hasArg){
		string key = type.FullName + ":" + name + ":" + (hasArg ? (arg == null ? "null" : arg.GetType().FullName) : "");
		MethodInfo res;
		if(sMethods.TryGetValue(key, out res)) return res;
		for(Type t = type; res == null && t != null && t != typeof(MonoBehaviour) && typeof(MonoBehaviour).IsAssignableFrom(t); t = t.BaseType){
			MethodInfo[] all = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(m => m.Name == name).ToArray();
			res = all.FirstOrDefault(m => hasArg && m.GetParameters().Length == 1 && (arg == null
				? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
			if(res == null) res = all.FirstOrDefault(m => m.GetParameters().Length == 0);
		}
		sMethods[key] = res;
		return res;
	}

	internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine){
		Routine r = new Routine { owner = owner, routine = routine };
		if(Advance(r)) sRoutines.Add(r);
	}

	static bool Advance(Routine r){
		if(!r.routine.MoveNext()) return false;
		// Only WaitForSeconds delays a routine here; any other yielded value, a nested coroutine
		// included, resumes next frame, where Unity waits for the nested coroutine to finish.
		WaitForSeconds wait = r.routine.Current as WaitForSeconds;
		r.frame = sFrame;
		r.resume = wait != null ? sTime + wait.seconds : 0;
		return true;
	}

	internal static void Invoke(MonoBehaviour owner, string name, float time){
		sInvokes.Add(Tuple.Create(owner, name, sTime + time));
	}

	internal static void Schedule(Object obj, float time){
		sDestroys.Add(Tuple.Create(obj, sTime + time));
	}
}
}
