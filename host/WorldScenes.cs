using System.Reflection;
using System.Text;
using UnityEngine;
using PriveLio;

/// <summary>
/// The world map scenes "World01".."World07" (the map of one theme: its scroll with the level path
/// and the gates to the neighbouring themes, the marker, the WorldOverlay and the map's popups),
/// the level button prefab, and the map's level buttons as the host's `level N` presses them.
/// </summary>
public static class WorldScenes
{
	const int Themes = 7;

	/// <summary>The level path of a theme, top to bottom, in Contents' space: two cubic curves.</summary>
	static readonly Vector3[] Path = {
		new Vector3(0f, 6f, 0f), new Vector3(3f, -2f, 0f), new Vector3(-3f, -12f, 0f), new Vector3(0f, -22f, 0f),
		new Vector3(3f, -32f, 0f), new Vector3(-3f, -42f, 0f), new Vector3(0f, -50f, 0f)
	};

	public static void Register()
	{
		PlayScenes.Prefab<LevelItem>("Level", go => {
			go.AddComponent<BoxCollider>();
			go.AddComponent<tk2dUIItem>();
			go.GetComponent<LevelItem>().stars = PlayScenes.Kids<tk2dSprite>(go.transform, "star", 3);
		});
		for(int n = 1; n <= Themes; n++) {
			int theme = n;
			EngineHost.RegisterScene(Name(theme), () => Build(theme));
		}
	}

	static string Name(int theme)
	{
		return "World" + theme.ToString("00");
	}

	static void Build(int theme)
	{
		tk2dCamera cam = SceneRegistry.Camera();

		WorldOverlayHandler overlay = SceneRegistry.Make<WorldOverlayHandler>("WorldOverlay", null, false);
		overlay.cam = cam.GetComponent<Camera>();

		WorldSceneHandler world = SceneRegistry.Make<WorldSceneHandler>("WorldScene");
		world.worldOverlayHandler = overlay;
		Transform map = SceneRegistry.Make<Transform>("Map", world.transform, false);
		world.scroll = SceneRegistry.Make<tk2dUIScrollableArea>("scroll", map);
		world.scroll.ContentLength = 70f;
		world.scroll.VisibleAreaLength = 12.8f;
		Transform contents = SceneRegistry.Make<Transform>("Contents", world.scroll.transform);
		world.scroll.contentContainer = contents.gameObject;
		Transform themeRoot = SceneRegistry.Make<Transform>("T" + theme.ToString("00"), contents);
		SceneRegistry.Make<BezierSpline>("path", themeRoot).points = Path;
		Transform gate = SceneRegistry.Make<Transform>("Gate", contents);
		foreach(int next in new[] { theme - 1, theme + 1 })
			if(next >= 1 && next <= Themes)
				SceneRegistry.Make<Transform>("On", SceneRegistry.Make<Transform>("Go" + next.ToString("00"), gate), false);
		world.ME = SceneRegistry.Make<Transform>("ME", contents, false).gameObject;

		PlayReadyPopupHandler ready = SceneRegistry.Make<PlayReadyPopupHandler>("PlayReadyPopup", null, false);
		ready.missionItem = PlayScenes.Missions();
		ready.boosters = PlayScenes.Boosters(ready.transform);
		SceneRegistry.Make<DailySpinPopupHandler>("DailySpinPopup", null, false);
		SceneRegistry.Make<EpisodeClearPopupHandler>("EpisodeClearPopup", null, false);
		SceneRegistry.Make<EpisodePurchasePopupHandler>("EpisodePurchasePopup", null, false);
		SceneRegistry.Make<Day7RewardPopupHandler>("Day7RewardPopup", null, false);
		SceneRegistry.Make<RateSelectionPopupHandler>("RateSelectionPopup", null, false);
		SceneRegistry.Make<RatePopupHandler>("RatePopup", null, false);
		SceneRegistry.Make<SendFeedbackPopupHandler>("SendFeedbackPopup", null, false);
		SceneRegistry.Make<NoticePopupHandler>("NoticePopup", null, false);
		SceneRegistry.Make<UpdatePopupHandler>("UpdatePopup", null, false);
		SceneRegistry.Make<RewardPopupHandler>("RewardPopup", null, false);
		SceneRegistry.Make<BuyPopupHandler>("BuyPopup", null, false);
		PlayScenes.StorePopup();
		QuestScenes.QuestPopup(null);
	}

	/// <summary>Enters the map of "WorldNN" as the title's start does.</summary>
	public static void Enter(string scene)
	{
		Scene.ChangeUnityScene(scene, "WorldScene", new object[] { "MAIN", int.Parse(scene.Substring(5)) - 1, null }, "Loading");
	}

	/// <summary>A tap on level n's button of the map; locked buttons (collider off) take no tap.</summary>
	public static string Level(int n)
	{
		if(Scene.Popups.Length > 0) return "the map is under " + Scene.Popups[0].name;
		foreach(GameObject go in EngineHost.AllObjects()) {
			LevelItem item = go.GetComponent<LevelItem>();
			if(item == null || !go.activeInHierarchy || item.level == null || item.level.GlobalIndex != n) continue;
			if(!item.GetComponent<BoxCollider>().enabled) return "level " + n + " is locked";
			typeof(LevelItem).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, new object[] { item.GetComponent<tk2dUIItem>() });
			return "tapped level " + n;
		}
		return "level " + n + " is not on this map";
	}

	/// <summary>
	/// The map as its buttons show it: each level's number with its lit stars ("*"), "locked" where
	/// its button is off, and the level the marker stands by.
	/// </summary>
	public static void Show(StringBuilder sb)
	{
		WorldSceneHandler world = Object.FindObjectOfType<WorldSceneHandler>();
		if(world == null || !world.gameObject.activeInHierarchy) return;
		StringBuilder map = new StringBuilder("map:");
		LevelItem near = null;
		foreach(GameObject go in EngineHost.AllObjects()) {
			LevelItem item = go.GetComponent<LevelItem>();
			if(item == null || !go.activeInHierarchy || item.level == null) continue;
			map.Append(" " + item.number.text + ":");
			if(item.background.spriteName == "btn_level_off") map.Append("locked");
			foreach(tk2dSprite star in item.stars)
				if(star.gameObject.activeSelf) map.Append("*");
			if(near == null || Vector3.Distance(item.transform.position, world.ME.transform.position) < Vector3.Distance(near.transform.position, world.ME.transform.position)) near = item;
		}
		sb.AppendLine(map.ToString());
		sb.AppendLine("marker: " + (world.ME.activeInHierarchy && near != null ? "at level " + near.number.text : "-"));
	}
}
