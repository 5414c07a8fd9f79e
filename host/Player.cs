using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using PriveLio;

/// <summary>
/// Plays the Unity player's part: starts a scene the way the game enters it, passes on the user's
/// button presses, taps, swipes and keys, runs frames, and prints what the screen would show.
/// </summary>
public class Player
{
	const float SettleSeconds = 5f;

	public bool Quit { get { return quit || EngineHost.QuitRequested; } }
	bool quit;

	public string Start(string start)
	{
		SceneRegistry.RegisterAll();
		string[] words = start.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string name = words.Length > 0 ? words[0] : "Main";
		switch(name) {
		case "Main": Scene.ChangeUnityScene("Main", "MainScene", null, "Loading"); break;
		case "Menu": Scene.ChangeUnityScene("Menu", "MenuScene", null, "Loading"); break;
		default:
			if(!EngineHost.HasScene(name)) return "no scene " + name;
			UnityEngine.SceneManagement.SceneManager.LoadScene(name);
			break;
		}
		Settle();
		return "started " + name;
	}

	/// <summary>Runs one command line and returns what it answers.</summary>
	public string Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0) return "";
		string answer;
		try {
			switch(w[0]) {
			case "click": answer = Click(w[1], w.Length > 2 ? w[2] : null); break;
			case "back": EngineHost.PressKey(KeyCode.Escape); EngineHost.Step(); answer = "back"; break;
			case "wait": EngineHost.Advance(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); answer = "waited " + w[1]; break;
			case "show": return Show();
			case "quit": quit = true; return "bye";
			default: return "unknown command " + w[0];
			}
		} catch(TargetInvocationException e) {
			answer = "error: " + e.InnerException;
		} catch(Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
			answer = "usage: " + line;
		}
		Settle();
		return answer;
	}

	/// <summary>Runs frames until no tween is running, at most a few seconds of game time.</summary>
	public void Settle()
	{
		float end = Time.time + SettleSeconds;
		EngineHost.Step();
		while(Time.time < end && !EngineHost.QuitRequested && Busy())
			EngineHost.Step();
	}

	bool Busy()
	{
		return DG.Tweening.DOTween.TotalPlayingTweens() > 0 || Holoville.HOTween.HOTween.RunningCount > 0;
	}

	/// <summary>The handlers a button press may reach, top-most first: popups, overlay, scene.</summary>
	IEnumerable<GameObject> Handlers()
	{
		foreach(GameObject popup in Scene.Popups) yield return popup;
		if(Scene.Overlay != null) yield return Scene.Overlay;
		MonoBehaviour scene = Scene.CurrentScene();
		if(scene != null) yield return scene.gameObject;
	}

	string Click(string method, string arg)
	{
		foreach(GameObject root in Handlers()) {
			foreach(MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(false)) {
				MethodInfo m = Find(mb.GetType(), method);
				if(m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				GameObject button = null;
				object[] args = new object[ps.Length];
				if(ps.Length == 1) {
					button = new GameObject(arg ?? method);
					if(ps[0].ParameterType == typeof(tk2dUIToggleButton)) {
						tk2dUIToggleButton toggle = button.AddComponent<tk2dUIToggleButton>();
						toggle.IsOn = arg != "off";
						args[0] = toggle;
					} else {
						args[0] = button.AddComponent<tk2dUIItem>();
					}
				}
				m.Invoke(mb, args);
				if(button != null) UnityEngine.Object.Destroy(button);
				return "clicked " + mb.GetType().Name + "." + method + (arg != null ? " " + arg : "");
			}
		}
		return "nothing on screen answers " + method;
	}

	static MethodInfo Find(Type type, string name)
	{
		for(Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
			foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if(m.Name == name && m.GetParameters().Length <= 1) return m;
		}
		return null;
	}

	/// <summary>What the screen shows: scene, popups, overlay, the music playing and the visible texts.</summary>
	public string Show()
	{
		StringBuilder sb = new StringBuilder();
		MonoBehaviour scene = Scene.CurrentScene();
		sb.AppendLine("scene: " + EngineHost.CurrentSceneName + " / " + (scene != null ? scene.name : "-"));
		List<string> popups = new List<string>();
		foreach(GameObject p in Scene.Popups) popups.Add(p.name);
		sb.AppendLine("popups: " + (popups.Count > 0 ? string.Join(", ", popups) : "-"));
		sb.AppendLine("overlay: " + (Scene.Overlay != null ? Scene.Overlay.name : "-"));
		List<string> music = new List<string>();
		List<string> texts = new List<string>();
		foreach(GameObject go in EngineHost.AllObjects()) {
			if(!go.activeInHierarchy) continue;
			foreach(AudioSource a in go.GetComponents<AudioSource>())
				if(a.isPlaying && a.loop && a.clip != null) music.Add(a.clip.name);
			foreach(tk2dTextMesh t in go.GetComponents<tk2dTextMesh>())
				if(!string.IsNullOrEmpty(t.text)) texts.Add(go.name + ": " + t.text);
		}
		sb.AppendLine("music: " + (music.Count > 0 ? string.Join(", ", music) : "-"));
		foreach(string t in texts) sb.AppendLine("text " + t);
		return sb.ToString().TrimEnd();
	}
}
