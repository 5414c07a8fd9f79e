using System.Text;
using UnityEngine;

/// <summary>
/// The level editor's part of the Play scene, the falling-block scene "JPM" with its prefabs, and
/// the printout of its board.
/// </summary>
public static class EditorScenes
{
	public static void Register()
	{
		EngineHost.RegisterPrefab("Prefabs/JPMCell", () => SceneRegistry.Make<JPMCell>("JPMCell").gameObject);
		EngineHost.RegisterPrefab("Prefabs/JPMBlock", () => SceneRegistry.Make<JPMBlock>("JPMBlock").gameObject);
		EngineHost.RegisterScene("JPM", () => SceneRegistry.Make<JPMBoard>("JPMBoard"));
	}

	/// <summary>The "LevelEditorScene" handler, hidden until PlaySceneHandler.CallEditScene enters it.</summary>
	public static void AddToPlayScene()
	{
		LevelEditorSceneHandler editor = SceneRegistry.Make<LevelEditorSceneHandler>("LevelEditorScene", null, false);
		editor.cellContainer = SceneRegistry.Make<Transform>("cellContainer", editor.transform);
		editor.cellMold = SceneRegistry.Make<LECell>("cellMold", editor.transform);
		editor.conditions = SceneRegistry.Make<EditLevelConditions>("conditions", editor.transform);
		editor.winningConditions = SceneRegistry.Make<EditWinningConditions>("winningConditions", editor.transform);
	}

	/// <summary>The JPM board, top row first: '#' a resting block, 'v' a falling one, '.' empty.</summary>
	public static string ShowJpm()
	{
		JPMBoard board = Object.FindObjectOfType<JPMBoard>();
		StringBuilder sb = new StringBuilder("jpm board:");
		for (int y = JPMCFG.Height - 1; y >= 0; y--) {
			sb.AppendLine();
			for (int x = 0; x < JPMCFG.Width; x++) {
				JPMBlock block = board[x, y] != null ? board[x, y].Block : null;
				sb.Append(block == null ? '.' : block.State == JPM_BLOCK_STATE.STABLE ? '#' : 'v');
			}
		}
		return sb.ToString();
	}
}
