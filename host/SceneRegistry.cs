using System;
using UnityEngine;

/// <summary>
/// How each scene and prefab is put together (which objects, which components), as the Unity
/// scene files would say. Fields left unset get the engine stand-in's blank placeholders.
/// </summary>
public static class SceneRegistry
{
	static bool registered;

	public static void RegisterAll()
	{
		if(registered) return;
		registered = true;
		EditorScenes.Register();

		QuestScenes.Register();

		EngineHost.RegisterScene("Main", () => {
			tk2dCamera cam = Camera();
			MainSceneHandler main = Make<MainSceneHandler>("MainScene");
			main.cam = cam;
			main.dataSelector = Make<tk2dTextMesh>("dataSelector", main.transform, false);
			Make<LevelSetRoot>("LevelSetRoot");
			Make<QuitPopupHandler>("QuitPopup", null, false);
		});

		PlayScenes.Register();
		WorldScenes.Register();

		EngineHost.RegisterScene("Menu", () => {
			Camera();
			Make<MenuSceneHandler>("MenuScene");
		});
	}

	public static tk2dCamera Camera()
	{
		Camera cam = Make<Camera>("Main Camera");
		cam.tag = "MainCamera";
		return cam.gameObject.AddComponent<tk2dCamera>();
	}

	/// <summary>A new object carrying T (its own Transform where T is one), under parent, active or not.</summary>
	public static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		GameObject go = new GameObject(name);
		if(parent != null) go.transform.parent = parent;
		go.SetActive(active);
		T had = go.GetComponent<T>();
		return had != null ? had : go.AddComponent<T>();
	}
}
