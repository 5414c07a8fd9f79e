// Switches scenes, popups and overlays by object name and routes the back key.
using System;
using System.Collections.Generic;
using UnityEngine;
using PriveLio.Diagnostics;

namespace PriveLio
{
	public static class Scene
	{
		static MonoBehaviour current;
		static GameObject overlay;
		static bool locked;
		static BackKey backKey;
		/// <summary>
		/// Open popups in opening order, each with its close callback; the last entry is the top
		/// popup.
		/// </summary>
		static readonly List<(GameObject go, Action<object> onClose)> popups = new List<(GameObject, Action<object>)>();
		/// <summary>
		/// Popups asked for by QueuePopup while others were open; ClosePopup shows the next one
		/// once none is left open.
		/// </summary>
		static readonly Queue<(string name, object param, Action<object> onClose)> queued = new Queue<(string, object, Action<object>)>();

		static Scene()
		{
			// Drops all references on an engine reset; backKey is kept, since its object survives
			// scene loads.
			EngineHost.OnReset += () => {
				current = null;
				overlay = null;
				locked = false;
				popups.Clear();
				queued.Clear();
			};
		}

		public static Camera SceneCamera { get { return Camera.main; } }

		public static GameObject Overlay { get { return overlay; } }

		// The open popups, top first.
		public static GameObject[] Popups
		{
			get {
				GameObject[] list = new GameObject[popups.Count];
				for( int i = 0; i < list.Length; i++ ) {
					list[i] = popups[popups.Count - 1 - i].go;
				}
				return list;
			}
		}

		public static MonoBehaviour CurrentScene()
		{
			return current;
		}

		/// <summary>
		/// While locked, only the back key is ignored; popups and scene changes still work.
		/// </summary>
		public static void Lock()
		{
			locked = true;
		}

		public static void Unlock()
		{
			locked = false;
		}

		public static void ChangeUnityScene(string unityScene, string handlerName, object param, string loadingName)
		{
			// An unknown Unity scene is only logged, and the current scene, popups and overlay
			// stay as they are.
			if( !EngineHost.HasScene( unityScene ) ) {
				Debug.Log("Scene: " + unityScene + " is not in this build (asked for " + handlerName + " with " + (param is object[] list ? string.Join(", ", list) : param) + ")");
				return;
			}
			if( current != null ) {
				((IGameScene)current).OnLeaveScene();
			}
			popups.Clear();
			queued.Clear();
			overlay = null;
			current = null;
			UnityEngine.SceneManagement.SceneManager.LoadScene(unityScene);
			Enter(handlerName, param);
		}

		/// <summary>
		/// Switches handlers within the same Unity scene: the old one leaves and is deactivated
		/// before the new one enters, and open popups stay.
		/// </summary>
		public static void ChangeTo(string handlerName, object param)
		{
			if( current != null ) {
				((IGameScene)current).OnLeaveScene();
				current.gameObject.SetActive(false);
			}
			Enter(handlerName, param);
		}

		static void Enter(string handlerName, object param)
		{
			GameObject go = Find(handlerName);
			Debugger.Assert(go != null, "Scene: no handler " + handlerName);
			if( go == null ) {
				return;
			}
			go.SetActive(true);
			current = (MonoBehaviour)go.GetComponent<IGameScene>();
			// The back-key reader is made once, on the first scene entry, and kept across scene
			// loads so escape handling continues.
			if( backKey == null ) {
				backKey = new GameObject("SceneInput").AddComponent<BackKey>();
				UnityEngine.Object.DontDestroyOnLoad(backKey.gameObject);
			}
			((IGameScene)current).OnEnterScene(param);
		}

		public static void ShowPopup(string name, object param = null, Action<object> onClose = null)
		{
			GameObject go = Find(name);
			Debugger.Assert(go != null, "Scene: no popup " + name);
			if( go == null ) {
				return;
			}
			go.SetActive(true);
			// Added before OnEnterPopup runs, so a popup that opens another during its entry stays
			// beneath it.
			popups.Add((go, onClose));
			go.GetComponent<IPopupWnd>()?.OnEnterPopup(param);
		}

		// Returns whether a caller's callback took the result.
		public static bool ClosePopup(string name, object result = null)
		{
			// Searches from the top, so with two open popups of the same name the later one
			// closes; an unknown name returns false.
			int i = popups.FindLastIndex(p => p.go.name == name);
			if( i < 0 ) {
				return false;
			}
			var popup = popups[i];
			popup.go.SendMessage("OnWillLeavePopup", SendMessageOptions.DontRequireReceiver);
			popup.go.SetActive(false);
			popup.go.GetComponent<IPopupWnd>()?.OnLeavePopup();
			// Removed before the callback runs, so a callback that shows another popup puts it on
			// top of those still open.
			popups.RemoveAt(i);
			if( popup.onClose != null ) {
				popup.onClose(result);
			}
			// Queued popups appear one per close, and only after every open popup has been closed.
			if( popups.Count == 0 && queued.Count > 0 ) {
				var next = queued.Dequeue();
				ShowPopup(next.name, next.param, next.onClose);
			}
			return popup.onClose != null;
		}

		public static void QueuePopup(string name, object param, Action<object> onClose)
		{
			if( popups.Count == 0 ) {
				ShowPopup(name, param, onClose);
			} else {
				queued.Enqueue((name, param, onClose));
			}
		}

		public static void ShowOverlay(string name, object param)
		{
			GameObject go = Find(name);
			Debugger.Assert(go != null, "Scene: no overlay " + name);
			if( go == null ) {
				return;
			}
			go.SetActive(true);
			// Only one overlay is tracked; showing another replaces the reference without closing
			// the first or calling its leave hook.
			overlay = go;
			go.GetComponent<IUIOverlay>()?.OnEnterUIOveray(param);
		}

		public static void CloseOverlay(string name)
		{
			if( overlay == null || overlay.name != name ) {
				return;
			}
			GameObject go = overlay;
			// Cleared before OnLeaveUIOveray runs, so that hook sees no current overlay.
			overlay = null;
			go.GetComponent<IUIOverlay>()?.OnLeaveUIOveray();
			go.SetActive(false);
		}

		public static void SendMessage<T>(string method, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver) where T : Component
		{
			T target = UnityEngine.Object.FindObjectOfType<T>();
			if( target != null ) {
				target.gameObject.SendMessage(method, value, options);
			}
		}

		// Finds an object of the active Unity scene by name, inactive ones too.
		static GameObject Find(string name)
		{
			foreach( GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects() ) {
				Transform found = Find(root.transform, name);
				if( found != null ) {
					return found.gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// Searches depth-first, parent before children, so the first match in hierarchy order wins
		/// when names repeat.
		/// </summary>
		static Transform Find(Transform t, string name)
		{
			if( t.name == name ) {
				return t;
			}
			for( int i = 0; i < t.childCount; i++ ) {
				Transform found = Find(t.GetChild(i), name);
				if( found != null ) {
					return found;
				}
			}
			return null;
		}

		static void Escape()
		{
			if( locked ) {
				return;
			}
			// The back key goes to the top popup if one is open, otherwise to the current scene;
			// objects without OnEscape ignore it.
			if( popups.Count > 0 ) {
				popups[popups.Count - 1].go.SendMessage("OnEscape", SendMessageOptions.DontRequireReceiver);
			} else if( current != null ) {
				current.SendMessage("OnEscape", SendMessageOptions.DontRequireReceiver);
			}
		}

		// Reads the device's back key each frame.
		class BackKey : MonoBehaviour
		{
			void Update()
			{
				if( Input.GetKeyDown(KeyCode.Escape) ) {
					Escape();
				}
			}
		}
	}
}
