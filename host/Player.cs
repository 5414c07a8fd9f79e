/*
 * Drives the game from text commands. Start registers all scenes once, loads the Main scene, steps
 * one frame, then switches to the requested scene. Run parses one command and sends it to Click,
 * Swipe, Tap and the rest. Start and Run both end in Settle, which steps frames until tweens and
 * the board are quiet, for at most eight seconds of game time. The field before holds the popups
 * open before a command, so Settle reports only popups that appeared and closed meanwhile. Show
 * builds a text picture of scene, popups, overlay, music, texts, map and board.
 */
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
	/// <summary>
	/// This is the upper bound, in game seconds, on one Settle loop.
	/// </summary>
	const float SettleSeconds = 8f;

	/// <summary>
	/// True after the quit command or once the game itself asks to quit; Program's read loop stops
	/// on it.
	/// </summary>
	public bool Quit { get { return quit || EngineHost.QuitRequested; } }
	bool quit;

	/// <summary>
	/// Starts the program as the Unity player does, with the title scene (which makes the Director
	/// and the quest manager), then enters the scene asked for the way the game enters it.
	/// </summary>
	public string Start(string start)
	{
		SceneRegistry.RegisterAll();
		// An empty before makes every popup seen during start count as new.
		before = new GameObject[0];
		string[] words = start.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string name = words.Length > 0 ? words[0] : "Main";
		Data.Level level = null;
		if(name == "Play") {
			// Level numbers are one-based: "Play 3" asks for index 2, and a bare "Play" gives
			// index 0.
			level = Data.DataContainer<Data.Root>.Data.GetLevelFromIndex(words.Length > 1 ? int.Parse(words[1]) - 1 : 0);
			if(level == null) return "no level " + words[1];
		} else if(!EngineHost.HasScene(name)) {
			return "no scene " + name;
		}
		// Main is always entered first, and one Step runs its startup before the target scene
		// replaces it.
		Scene.ChangeUnityScene("Main", "MainScene", null, "Loading");
		EngineHost.Step();
		switch(name) {
		case "Main": break;
		case "Menu": Scene.ChangeUnityScene("Menu", "MenuScene", null, "Loading"); break;
		case "Play": Scene.ChangeUnityScene("Play", "PlayScene", level, "Loading"); break;
		// A name such as "World03" goes through WorldScenes.Enter. Other registered names are
		// loaded directly.
		case string world when world.StartsWith("World"): WorldScenes.Enter(world); break;
		default: UnityEngine.SceneManagement.SceneManager.LoadScene(name); break;
		}
		return "started " + name + Settle();
	}

	/// <summary>Runs one command line and returns what it answers.</summary>
	public string Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0) return "";
		string answer;
		// Snapshots the open popups, so Settle can tell which popups this command brought.
		before = Scene.Popups;
		try {
			switch(w[0]) {
			case "click": answer = Click(w[1], w.Length > 2 ? w[2] : null); break;
			case "swipe": answer = Swipe(int.Parse(w[1]), int.Parse(w[2]), int.Parse(w[3]), int.Parse(w[4])); break;
			case "tap": answer = Tap(int.Parse(w[1]), int.Parse(w[2])); break;
			case "level": answer = WorldScenes.Level(int.Parse(w[1])); break;
			// One Step after the key press lets handlers read Escape in the next frame.
			case "back": EngineHost.PressKey(KeyCode.Escape); EngineHost.Step(); answer = "back"; break;
			// Invariant culture makes "0.5" parse the same in any locale.
			case "wait": EngineHost.Advance(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); answer = "waited " + w[1]; break;
			// Show, quit and unknown commands return at once, so no frames run for them.
			case "show": return Show();
			case "quit": quit = true; return "bye";
			default: return "unknown command " + w[0];
			}
		} catch(TargetInvocationException e) {
			// Click calls game methods through reflection, so their exceptions arrive wrapped; the
			// inner one is reported.
			answer = "error: " + e.InnerException;
		} catch(Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
			// A missing argument (w[1] past the array) or a non-numeric one answers with usage.
			answer = "usage: " + line;
		}
		return answer + Settle();
	}

	GameObject[] before;
	readonly Dictionary<GameObject, string> seen = new Dictionary<GameObject, string>();

	/// <summary>
	/// Runs frames until no tween is running, at most a few seconds of game time; returns the
	/// popups that came and went meanwhile, with the texts they showed.
	/// </summary>
	public string Settle()
	{
		// The limit uses Time.time, which advances with each Step, so it counts game time.
		float end = Time.time + SettleSeconds;
		seen.Clear();
		do {
			EngineHost.Step();
			foreach(GameObject p in Scene.Popups)
				if(Array.IndexOf(before, p) < 0 && !seen.ContainsKey(p)) seen[p] = string.Join("; ", Texts(p));
		} while(Time.time < end && !EngineHost.QuitRequested && Busy());
		StringBuilder sb = new StringBuilder();
		foreach(KeyValuePair<GameObject, string> p in seen)
			if(Array.IndexOf(Scene.Popups, p.Key) < 0) sb.Append("\n" + p.Key.name + " came and went: " + p.Value);
		return sb.ToString();
	}

	static List<string> Texts(GameObject root)
	{
		List<string> texts = new List<string>();
		// False leaves out inactive text meshes; empty texts are skipped.
		foreach(tk2dTextMesh t in root.GetComponentsInChildren<tk2dTextMesh>(false))
			if(!string.IsNullOrEmpty(t.text)) texts.Add(t.name + ": " + t.text);
		return texts;
	}

	bool Busy()
	{
		// Any running DOTween or HOTween tween counts as busy.
		if(DG.Tweening.DOTween.RunningCount > 0 || Holoville.HOTween.HOTween.RunningCount > 0) return true;
		GameManager gm = JMFUtils.GM;
		if(gm == null || !gm.gameObject.activeInHierarchy) return false;
		JMF_GAMESTATE state = gm.State;
		// In PLAY the game is busy until a move is allowed and the board is stable. BONUS, SHUFFLE
		// and FINAL always count as busy; any other state counts as idle.
		return state == JMF_GAMESTATE.PLAY ? !gm.CanMove || !gm.IsStable : state == JMF_GAMESTATE.BONUS || state == JMF_GAMESTATE.SHUFFLE || state == JMF_GAMESTATE.FINAL;
	}

	/// <summary>The board cell (x,y), or null where no board is up.</summary>
	static Board Cell(int x, int y)
	{
		GameManager gm = JMFUtils.GM;
		// Negative or out-of-range coordinates give null, the same as having no game manager.
		if(gm == null || x < 0 || y < 0 || x >= GameManager.WIDTH || y >= GameManager.HEIGHT) return null;
		return gm[x, y];
	}

	string Swipe(int x1, int y1, int x2, int y2)
	{
		Board from = Cell(x1, y1);
		if(from == null || Cell(x2, y2) == null) return "no such cells";
		if(!from.IsFilled) return "no piece at " + x1 + " " + y1;
		// PieceTracker decides whether the move is valid, so the "swiped" answer does not mean the
		// move was taken.
		from.Piece.GO.GetComponent<PieceTracker>().DragTo(new Point(x2, y2));
		return "swiped " + x1 + " " + y1 + " " + x2 + " " + y2;
	}

	string Tap(int x, int y)
	{
		Board cell = Cell(x, y);
		if(cell == null) return "no such cell";
		// The tap goes first to the piece, then to the default panel. DontRequireReceiver lets
		// objects without a handler ignore it.
		if(cell.IsFilled) cell.Piece.GO.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
		GameObject panel = cell.Panel[BoardPanel.TYPE.DEFAULT];
		if(panel != null) panel.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
		return "tapped " + x + " " + y;
	}

	/// <summary>Score, moves and the board: GameManager's own picture, then each cell that is not plain.</summary>
	static void ShowBoard(StringBuilder sb)
	{
		GameManager gm = JMFUtils.GM;
		if(gm == null || gm.CurrentLevel == null) return;
		// Timer games show the remaining time clamped at zero; other games show the moves left.
		sb.AppendLine("level: " + gm.CurrentLevel.GlobalIndex + "  state: " + gm.State + "  score: " + gm.Score
			+ (gm.CurrentLevel.isTimerGame ? "  time: " + Mathf.Max(0, gm.GivenTime - gm.PlayTime) : "  moves: " + (gm.AllowedMoves - gm.Moves)));
		sb.AppendLine("board:");
		sb.Append(gm.ToString());
		// Rows are printed top first. A cell is listed only when its piece is not a NormalPiece or
		// its panel is not a BasicPanel, with "-" for the plain half.
		for(int y = GameManager.HEIGHT - 1; y >= 0; y--) {
			for(int x = 0; x < GameManager.WIDTH; x++) {
				Board bd = gm[x, y];
				string piece = bd.PD != null && !(bd.PD is NormalPiece) ? bd.PD.GetType().Name : null;
				string panel = bd.PND != null && !(bd.PND is BasicPanel) ? bd.PND.GetType().Name : null;
				if(piece != null || panel != null)
					sb.AppendLine("cell " + x + " " + y + ": " + (piece ?? "-") + " / " + (panel ?? "-"));
				// A piece that keeps pulsing once the board has settled is the hint.
				if(gm.State == JMF_GAMESTATE.PLAY && bd.IsFilled && DG.Tweening.DOTween.IsTweening(bd.Piece.GO.transform))
					sb.AppendLine("hint: " + x + " " + y);
			}
		}
	}

	/// <summary>The handlers a button press may reach, top-most first: popups, overlay, scene.</summary>
	IEnumerable<GameObject> Handlers()
	{
		// Order runs from top-most down, and Click takes the first match.
		foreach(GameObject popup in Scene.Popups) yield return popup;
		if(Scene.Overlay != null) yield return Scene.Overlay;
		MonoBehaviour scene = Scene.CurrentScene();
		if(scene != null) yield return scene.gameObject;
	}

	string Click(string method, string arg)
	{
		foreach(GameObject root in Handlers()) {
			// Searches children too; inactive behaviours are skipped.
			foreach(MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(false)) {
				MethodInfo m = Find(mb.GetType(), method);
				if(m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				GameObject button = null;
				object[] args = new object[ps.Length];
				// A one-parameter method gets a new button object named after arg, or after the
				// method. A toggle parameter is on unless arg is "off". Zero-parameter methods get
				// an empty argument array.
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
				return "clicked " + mb.GetType().Name + "." + method + (arg != null ? " " + arg : "");
			}
		}
		return "nothing on screen answers " + method;
	}

	static MethodInfo Find(Type type, string name)
	{
		// Walks base types up to, but not including, MonoBehaviour. With DeclaredOnly, a derived
		// class's method is found before its base's; private methods are included.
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
		// Counts looping, playing clips from active objects as music; text meshes and animator
		// states go into the text lines.
		foreach(GameObject go in EngineHost.AllObjects()) {
			if(!go.activeInHierarchy) continue;
			foreach(AudioSource a in go.GetComponents<AudioSource>())
				if(a.isPlaying && a.loop && a.clip != null) music.Add(a.clip.name);
			foreach(tk2dTextMesh t in go.GetComponents<tk2dTextMesh>())
				if(!string.IsNullOrEmpty(t.text)) texts.Add(go.name + ": " + t.text);
			foreach(Animator a in go.GetComponents<Animator>())
				if(a.State != null) texts.Add(go.name + " plays " + a.State);
			foreach(TMPro.TextMeshPro t in go.GetComponents<TMPro.TextMeshPro>())
				if(!string.IsNullOrEmpty(t.text)) texts.Add(go.name + ": " + t.text);
		}
		sb.AppendLine("music: " + (music.Count > 0 ? string.Join(", ", music) : "-"));
		foreach(string t in texts) sb.AppendLine("text " + t);
		WorldScenes.Show(sb);
		ShowBoard(sb);
		// The JPM board is printed only when one exists.
		if(UnityEngine.Object.FindObjectOfType<JPMBoard>() != null) sb.AppendLine(EditorScenes.ShowJpm());
		return sb.ToString().TrimEnd();
	}
}
