using UnityEngine;

/// <summary>
/// The quest parts: the QuestManager prefab (with the banner that drops in over every scene), the
/// quest list popup the world scenes hold, and its items.
/// </summary>
public static class QuestScenes
{
	public static void Register()
	{
		EngineHost.RegisterPrefab("Prefabs/QuestManager", () => {
			PriveLio.Quest.QuestManager manager = SceneRegistry.Make<PriveLio.Quest.QuestManager>("QuestManager");
			SceneRegistry.Make<NotificationBanner>("NotificationBanner", manager.transform);
			return manager.gameObject;
		});
		EngineHost.RegisterPrefab("Prefabs/QuestItem", () => {
			QuestItem item = SceneRegistry.Make<QuestItem>("QuestItem");
			item.item = SceneRegistry.Make<BoxCollider>("item", item.transform).gameObject;
			item.check = SceneRegistry.Make<tk2dSprite>("check", item.transform).gameObject;
			new GameObject("Particle").transform.SetParent(item.check.transform, false);
			return item.gameObject;
		});
	}

	/// <summary>The quest list popup, closed, under parent.</summary>
	public static QuestPopupHandler QuestPopup(Transform parent)
	{
		return SceneRegistry.Make<QuestPopupHandler>("QuestPopup", parent, false);
	}
}
