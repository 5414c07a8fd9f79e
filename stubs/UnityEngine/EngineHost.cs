// Stand-in-only: the frame loop, lifecycle, scenes and prefabs the host and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameTime = 1f / 30f;

		public static event Action OnFrame;
		public static event Action OnReset;

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static int s_PrefabDepth;

		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly Stack<List<Component>> s_Built = new Stack<List<Component>>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> s_Prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> s_Templates = new Dictionary<string, GameObject>();
		static readonly Dictionary<Type, Hooks> s_Hooks = new Dictionary<Type, Hooks>();
		static readonly Predicate<Coroutine> s_CoDone = c => c.m_Done;
		static readonly Predicate<InvokeCall> s_InvokeDone = c => c.cancelled;
		static readonly Predicate<MonoBehaviour> s_MbDead = b => b.m_Destroyed;
		static readonly Predicate<GameObject> s_GoDead = g => g.m_Destroyed;
		static MonoBehaviour[] s_Buffer = new MonoBehaviour[256];
		static bool s_InFrame;
		static bool s_EndPhase;
		static bool s_Dirty;
		static string s_Scene = "";

		public static bool QuitRequested { get; internal set; }
		public static string CurrentSceneName { get { return s_Scene; } }

		sealed class Hooks
		{
			public MethodInfo awake, onEnable, start, update, lateUpdate, onDisable, onDestroy;
		}

		sealed class InvokeCall
		{
			public MonoBehaviour owner;
			public string name;
			public MethodInfo method;
			public float time;
			public float rate;
			public bool cancelled;
		}

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { s_Prefabs[path] = build; }
		public static bool HasScene(string name) { return s_Scenes.ContainsKey(name); }

		public static IEnumerable<GameObject> AllObjects()
		{
			List<GameObject> list = new List<GameObject>();
			for (int i = 0; i < s_Objects.Count; i++) if (!s_Objects[i].m_Destroyed) list.Add(s_Objects[i]);
			return list;
		}

		public static void PressKey(KeyCode key) { Input.Press(key); }

		public static void Advance(float seconds)
		{
			int steps = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
			for (int i = 0; i < steps; i++) Step();
		}

		public static void Step()
		{
			s_InFrame = true;
			Time.Advance(FrameTime);
			Input.BeginFrame();
			int n = s_Behaviours.Count;
			if (s_Buffer.Length < n) s_Buffer = new MonoBehaviour[n * 2];
			s_Behaviours.CopyTo(s_Buffer);
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour mb = s_Buffer[i];
				if (mb.m_Started || !mb.m_Running || mb.m_Destroyed) continue;
				mb.m_Started = true;
				Call(mb, GetHooks(mb.GetType()).start);
			}
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour mb = s_Buffer[i];
				if (mb.m_Update != null && mb.m_Started && mb.m_Running && !mb.m_Destroyed) Call(mb.m_Update);
			}
			RunInvokes();
			RunCoroutines(false);
			OnFrame?.Invoke();
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour mb = s_Buffer[i];
				if (mb.m_LateUpdate != null && mb.m_Started && mb.m_Running && !mb.m_Destroyed) Call(mb.m_LateUpdate);
			}
			Array.Clear(s_Buffer, 0, n);
			s_EndPhase = true;
			RunCoroutines(true);
			s_EndPhase = false;
			RunDestroys();
			Compact();
			s_InFrame = false;
		}

		public static void Reset()
		{
			for (int i = 0; i < s_Objects.Count; i++)
			{
				GameObject go = s_Objects[i];
				if (!go.m_Destroyed && go.transform.m_Parent == null) DestroyNow(go);
			}
			for (int i = 0; i < s_Objects.Count; i++) if (!s_Objects[i].m_Destroyed) DestroyNow(s_Objects[i]);
			for (int i = 0; i < s_Coroutines.Count; i++) s_Coroutines[i].Finish();
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Templates.Clear();
			s_Scene = "";
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
			Random.InitState(12345);
			QuitRequested = false;
			OnReset?.Invoke();
		}

		internal static bool LoadScene(string name)
		{
			Action build;
			if (!s_Scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return false;
			}
			List<GameObject> roots = new List<GameObject>();
			for (int i = 0; i < s_Objects.Count; i++)
			{
				GameObject go = s_Objects[i];
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_KeepOnLoad) roots.Add(go);
			}
			// The old roots are destroyed and the new scene is built at once, inside this call,
			// whereas Unity completes a LoadScene only in the next frame.
			for (int i = 0; i < roots.Count; i++) DestroyNow(roots[i]);
			s_Scene = name;
			Build(() => { build(); return null; }, false);
			return true;
		}

		internal static GameObject LoadPrefab(string path)
		{
			GameObject t;
			if (s_Templates.TryGetValue(path, out t) && t != null) return t;
			Func<GameObject> build;
			if (!s_Prefabs.TryGetValue(path, out build)) return null;
			t = Build(build, true);
			s_Templates[path] = t;
			return t;
		}

		static GameObject Build(Func<GameObject> build, bool prefab)
		{
			List<Component> built = new List<Component>();
			s_Built.Push(built);
			if (prefab) s_PrefabDepth++;
			GameObject result;
			try
			{
				result = build();
				Placeholders.Fill(built);
			}
			finally
			{
				if (prefab) s_PrefabDepth--;
				s_Built.Pop();
			}
			if (prefab) return result;
			if (s_Built.Count > 0)
			{
				s_Built.Peek().AddRange(built);
				return result;
			}
			for (int i = 0; i < built.Count; i++)
				if (built[i] is MonoBehaviour mb && !mb.m_Destroyed) Wake(mb);
			return result;
		}

		internal static void ComponentAdded(Component c)
		{
			if (s_Built.Count > 0) s_Built.Peek().Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.m_GameObject.m_Inert) return;
			Hooks h = GetHooks(mb.GetType());
			if (h.update != null) mb.m_Update = (Action)Delegate.CreateDelegate(typeof(Action), mb, h.update);
			if (h.lateUpdate != null) mb.m_LateUpdate = (Action)Delegate.CreateDelegate(typeof(Action), mb, h.lateUpdate);
			s_Behaviours.Add(mb);
			if (s_Built.Count == 0) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			GameObject go = mb.m_GameObject;
			if (go.m_Inert || mb.m_Destroyed || !go.activeInHierarchy) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, GetHooks(mb.GetType()).awake);
			}
			if (mb.m_Enabled && !mb.m_Running && !mb.m_Destroyed && go.activeInHierarchy)
			{
				mb.m_Running = true;
				Call(mb, GetHooks(mb.GetType()).onEnable);
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			mb.StopAllCoroutines();
			if (!mb.m_Running) return;
			mb.m_Running = false;
			Call(mb, GetHooks(mb.GetType()).onDisable);
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.m_Inert || s_Built.Count > 0) return;
			if (active) Activate(go);
			else Deactivate(go);
		}

		static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy || go.m_Destroyed) return;
			Component[] cs = go.m_Components.ToArray();
			for (int i = 0; i < cs.Length; i++) if (cs[i] is MonoBehaviour mb) Wake(mb);
			Transform[] ch = go.transform.m_Children.ToArray();
			for (int i = 0; i < ch.Length; i++) if (ch[i].m_GameObject.m_ActiveSelf) Activate(ch[i].m_GameObject);
		}

		static void Deactivate(GameObject go)
		{
			Component[] cs = go.m_Components.ToArray();
			for (int i = 0; i < cs.Length; i++) if (cs[i] is MonoBehaviour mb) Sleep(mb);
			Transform[] ch = go.transform.m_Children.ToArray();
			for (int i = 0; i < ch.Length; i++) if (ch[i].m_GameObject.m_ActiveSelf) Deactivate(ch[i].m_GameObject);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.m_GameObject == null || mb.m_GameObject.m_Inert || !mb.m_Awoken) return;
			if (mb.m_Enabled) Wake(mb);
			else if (mb.m_Running)
			{
				mb.m_Running = false;
				Call(mb, GetHooks(mb.GetType()).onDisable);
			}
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void RunDestroys()
		{
			for (int pass = 0; pass < 8 && s_Destroys.Count > 0; pass++)
			{
				List<Object> due = null;
				for (int i = s_Destroys.Count - 1; i >= 0; i--)
				{
					if (s_Destroys[i].Value > Time.time) continue;
					(due ??= new List<Object>()).Add(s_Destroys[i].Key);
					s_Destroys.RemoveAt(i);
				}
				if (due == null) return;
				for (int i = due.Count - 1; i >= 0; i--) if (due[i]) DestroyNow(due[i]);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Dying) return;
			if (obj is GameObject go)
			{
				go.m_Dying = true;
				if (!go.m_Inert && go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				Transform t = go.transform;
				if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
				t.m_Parent = null;
				s_Dirty = true;
			}
			else if (obj is Transform tr)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject '" + tr.name + "' instead.");
			}
			else if (obj is Component c)
			{
				c.m_Dying = true;
				if (c is MonoBehaviour mb) Kill(mb);
				c.m_Destroyed = true;
				c.m_GameObject?.m_Components.Remove(c);
				s_Dirty = true;
			}
			else
			{
				obj.m_Dying = true;
				obj.m_Destroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			go.m_Dying = true;
			Component[] cs = go.m_Components.ToArray();
			for (int i = 0; i < cs.Length; i++)
			{
				cs[i].m_Dying = true;
				if (cs[i] is MonoBehaviour mb) Kill(mb);
			}
			Transform[] ch = go.transform.m_Children.ToArray();
			for (int i = 0; i < ch.Length; i++) DestroyTree(ch[i].m_GameObject);
			for (int i = 0; i < cs.Length; i++) cs[i].m_Destroyed = true;
			go.m_Destroyed = true;
		}

		static void Kill(MonoBehaviour mb)
		{
			Sleep(mb);
			CancelInvoke(mb, null);
			if (mb.m_Awoken && !mb.m_GameObject.m_Inert) Call(mb, GetHooks(mb.GetType()).onDestroy);
			mb.StopAllCoroutines();
		}

		static void Compact()
		{
			s_Coroutines.RemoveAll(s_CoDone);
			s_Invokes.RemoveAll(s_InvokeDone);
			if (!s_Dirty) return;
			s_Dirty = false;
			s_Behaviours.RemoveAll(s_MbDead);
			s_Objects.RemoveAll(s_GoDead);
		}

		static Hooks GetHooks(Type type)
		{
			Hooks h;
			if (s_Hooks.TryGetValue(type, out h)) return h;
			h = new Hooks
			{
				awake = Messages.FindMethod(type, "Awake", 0),
				onEnable = Messages.FindMethod(type, "OnEnable", 0),
				start = Messages.FindMethod(type, "Start", 0),
				update = Messages.FindMethod(type, "Update", 0),
				lateUpdate = Messages.FindMethod(type, "LateUpdate", 0),
				onDisable = Messages.FindMethod(type, "OnDisable", 0),
				onDestroy = Messages.FindMethod(type, "OnDestroy", 0)
			};
			// An Update or LateUpdate that returns a value is silently never called here, where
			// Unity reports a script error that it cannot be a coroutine.
			if (h.update != null && h.update.ReturnType != typeof(void)) h.update = null;
			if (h.lateUpdate != null && h.lateUpdate.ReturnType != typeof(void)) h.lateUpdate = null;
			s_Hooks[type] = h;
			return h;
		}

		static void Call(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		static void Call(MonoBehaviour mb, MethodInfo m)
		{
			if (m == null) return;
			object r;
			try
			{
				r = m.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return;
			}
			// Any hook or invoked method that returns an IEnumerator is started as a coroutine
			// here, including Awake, whereas Unity runs Start this way but rejects Awake as a
			// coroutine.
			if (r is IEnumerator e2) mb.StartCoroutine(e2);
		}

		internal static void RunCoroutine(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.Finish();
					return;
				}
				if (co.m_Done) return;
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count > 0) continue;
					co.Finish();
					ResumeWaiters(co);
					return;
				}
				object cur = top.Current;
				co.m_WaitFor = null;
				co.m_EndOfFrame = false;
				co.m_WaitTime = 0f;
				co.m_WaitFrame = Time.frameCount + 1;
				if (cur is IEnumerator nested)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				if (cur is Coroutine other)
				{
					if (other.m_Done) continue;
					co.m_WaitFor = other;
				}
				else if (cur is WaitForSeconds ws) co.m_WaitTime = Time.time + ws.m_Seconds;
				else if (cur is WaitForEndOfFrame)
				{
					co.m_EndOfFrame = true;
					if (s_InFrame && !s_EndPhase) co.m_WaitFrame = Time.frameCount;
				}
				return;
			}
		}

		static void ResumeWaiters(Coroutine done)
		{
			for (int i = 0; i < s_Coroutines.Count; i++)
			{
				Coroutine co = s_Coroutines[i];
				if (co.m_WaitFor != done || co.m_Done) continue;
				co.m_WaitFor = null;
				RunCoroutine(co);
			}
		}

		static void RunCoroutines(bool endPhase)
		{
			int n = s_Coroutines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine co = s_Coroutines[i];
				if (co.m_Done || co.m_EndOfFrame != endPhase || Time.frameCount < co.m_WaitFrame) continue;
				if (Time.time < co.m_WaitTime || (co.m_WaitFor != null && !co.m_WaitFor.m_Done)) continue;
				RunCoroutine(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			MethodInfo m = Messages.FindMethod(mb.GetType(), name, 0);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			s_Invokes.Add(new InvokeCall { owner = mb, name = name, method = m, time = Time.time + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			for (int i = 0; i < s_Invokes.Count; i++)
			{
				InvokeCall c = s_Invokes[i];
				if (c.owner == mb && (name == null || c.name == name)) c.cancelled = true;
			}
		}

		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			for (int i = 0; i < s_Invokes.Count; i++)
			{
				InvokeCall c = s_Invokes[i];
				if (!c.cancelled && c.owner == mb && (name == null || c.name == name)) return true;
			}
			return false;
		}

		static void RunInvokes()
		{
			int n = s_Invokes.Count;
			for (int i = 0; i < n; i++)
			{
				InvokeCall c = s_Invokes[i];
				if (c.cancelled || Time.time < c.time) continue;
				if (c.owner.m_Destroyed)
				{
					c.cancelled = true;
					continue;
				}
				if (c.rate > 0f) c.time += c.rate;
				else c.cancelled = true;
				Call(c.owner, c.method);
			}
		}
	}
}
