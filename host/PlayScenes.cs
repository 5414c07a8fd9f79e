/*
 * Registers with the engine host the builders for the prefabs a level pools and for the "Play"
 * scene. It also offers helpers that the world and editor builders reuse. Each prefab is a lambda
 * that runs only when "Prefabs/name" is requested: it makes a root carrying one component, then
 * runs an optional step that adds children or components and fills fields. The Play builder makes
 * the camera and the inactive overlay, then the PlayScene handler, the GameManager and its
 * managers, and finally the inactive popups. The level editor handler is added last. Kids names
 * children with a running index, so array fields get exactly the count asked.
 */
using System;
using UnityEngine;

/// <summary>
/// The "Play" Unity scene (the PlayScene handler, the GameManager with its managers, the
/// PlayOverlay and the popups a level opens) and the prefabs a level pools.
/// </summary>
public static class PlayScenes
{
	public static void Register()
	{
		// Panel and Blocker get only the Panel root; Conveyor also gets a Conveyor component, and
		// the null step adds nothing.
		foreach(string name in new[] { "Panel", "Conveyor", "Blocker" })
			Prefab<Panel>(name, name == "Conveyor" ? go => go.AddComponent<Conveyor>() : null);
		// The root carries Block. PieceTracker is the component that Player.Swipe drives through
		// DragTo.
		Prefab<Block>("Piece", go => { go.AddComponent<PieceTracker>(); go.AddComponent<SpriteRenderer>(); go.AddComponent<Frog>(); });
		Prefab<Yeti>("Yeti", go => go.GetComponent<Yeti>().progress = SceneRegistry.Make<tk2dProgress>("progress", go.transform).gameObject);
		// The sprite collection array holds two children, collection0 and collection1.
		Prefab<YetiAttackBall>("YetiAttackBall", go => go.GetComponent<YetiAttackBall>()._spriteCollection = Kids<tk2dSpriteCollectionData>(go.transform, "collection", 2));
		Prefab<Transform>("WaterDrop");
		Prefab<BlockPoint>("BlockPoint");
		Prefab<BlockCrash>("BlockCrash");
		Prefab<ColorBlockCrash>("ColorBlockCrash");
		Prefab<SpecialEffect>("SpecialEffect", go => {
			SpecialEffect e = go.GetComponent<SpecialEffect>();
			e.lines = Kids<tk2dSlicedSprite>(go.transform, "line", 4);
			// The missiles field holds GameObjects, so the four missile0..missile3 Transforms are
			// converted to their objects.
			e.missiles = Array.ConvertAll(Kids<Transform>(go.transform, "missile", 4), t => t.gameObject);
		});
		// Each of these particle prefabs gets a single child, sub0, as its whole sub-particle
		// list.
		foreach(string name in new[] { "ConvertToSpecial", "ConvertToSpecial_02", "fx_item_wand", "fx_item_switcher", "AttackParticle", "MacaroonCrash", "fx_chestunut",
				"Effect_Prefabs/BoosterFull", "Effect_Prefabs/BoosterArrive", "Effect_Prefabs/BoosterGain" })
			Prefab<ParticlePlayer>(name, go => go.GetComponent<ParticlePlayer>().subParticleSystems = Kids<ParticleSystem>(go.transform, "sub", 1));
		// Each COLOR_TYPE name, lower-cased, gives one large and one small booster ball path.
		foreach(string color in Enum.GetNames(typeof(COLOR_TYPE))) {
			Prefab<Transform>("Effect_Prefabs/BoosterBallLarge_" + color.ToLower(), go => SceneRegistry.Make<Transform>("bubble", go.transform));
			Prefab<Transform>("Effect_Prefabs/BoosterBallSmall_" + color.ToLower(), go => SceneRegistry.Make<SpriteRenderer>("CenterBall", go.transform));
		}
		Prefab<WordEffect>("WordEffect");
		Prefab<tk2dSprite>("GainedMissionItem2");
		Prefab<SpriteRenderer>("GainedCrystal");
		Prefab<ForkPrefab>("ForkPrefab");
		Prefab<Transform>("Triangle");
		Prefab<Fairy>("Fairy");

		// The builder runs each time "Play" is loaded. The overlay is made first because
		// GameManager and SpecialOfferManager store references to it.
		EngineHost.RegisterScene("Play", () => {
			tk2dCamera cam = SceneRegistry.Camera();

			// False makes the overlay start inactive, so it stays hidden until game code shows it.
			PlayOverlayHandler overlay = SceneRegistry.Make<PlayOverlayHandler>("PlayOverlay", null, false);
			overlay.normalGameMove = new GameObject("normalGameMove");
			overlay.normalGameMove.transform.parent = overlay.transform;
			SceneRegistry.Make<tk2dTextMesh>("Count", overlay.normalGameMove.transform);
			overlay.gameObject.AddComponent<Move>();
			overlay.gameObject.AddComponent<ScoreProgress>();
			overlay.multiMission = SceneRegistry.Make<MultiMission>("multiMission", overlay.transform);
			// Makes four targets, target0..target3, each with an Icon, a Count and a CompleteIcon
			// child.
			overlay.multiMission.multiTargets = Array.ConvertAll(Kids<Transform>(overlay.multiMission.transform, "target", 4), t => {
				SceneRegistry.Make<tk2dSprite>("Icon", t);
				SceneRegistry.Make<tk2dTextMesh>("Count", t);
				SceneRegistry.Make<Transform>("CompleteIcon", t);
				return t.gameObject;
			});
			overlay.hammerItem = SceneRegistry.Make<tk2dUIToggleButton>("hammerItem", overlay.transform);
			overlay.hammerItem.gameObject.AddComponent<BoxCollider>();
			overlay.itemButtons = Kids<ItemButton>(overlay.transform, "itemButton", 5);
			BUY_ITEM_TYPE[] items = { BUY_ITEM_TYPE.HAMMER, BUY_ITEM_TYPE.HMISSILE, BUY_ITEM_TYPE.VMISSILE, BUY_ITEM_TYPE.MAGICWAND, BUY_ITEM_TYPE.SWAP };
			// Types are assigned by index, so items must not be longer than the five buttons made
			// above.
			for(int i = 0; i < items.Length; i++) overlay.itemButtons[i].type = items[i];

			PlaySceneHandler play = SceneRegistry.Make<PlaySceneHandler>("PlayScene");
			// The handler gets the plain Camera that sits on the object SceneRegistry.Camera made.
			play.cam = cam.GetComponent<Camera>();

			GameManager gm = SceneRegistry.Make<GameManager>("GameManager");
			gm.playOverlayHandler = overlay;
			gm.pieceDefField = SceneRegistry.Make<Transform>("PieceDefField", gm.transform).gameObject;
			gm.panelDefField = SceneRegistry.Make<Transform>("PanelDefField", gm.transform).gameObject;

			EffectManager effects = SceneRegistry.Make<EffectManager>("EffectManager");
			effects.GM = gm;
			// Seven default colours; each Materials call below returns its own array of seven.
			effects.colors = new Color[7];
			effects.bubbleMaterials = Materials();
			effects.blockPieceMaterials = Materials();
			SceneRegistry.Make<MissionCollectManager>("MissionCollectManager");
			SpecialOfferManager offer = SceneRegistry.Make<SpecialOfferManager>("SpecialOfferManager");
			offer._playOverlayHandler = overlay;
			offer.bubbleMaterials = Materials();
			SceneRegistry.Make<TutorialOverlayHandler>("TutorialOverlay");

			// Ribbon, fail and ready popups each get their own goal list, parented under them.
			RibbonPopupHandler ribbon = SceneRegistry.Make<RibbonPopupHandler>("RibbonPopup", null, false);
			ribbon.missionItem = Missions(ribbon.transform);
			FailPopupHandler fail = SceneRegistry.Make<FailPopupHandler>("FailPopup", null, false);
			fail.missionItem = Missions(fail.transform);
			PlayReadyPopupHandler ready = SceneRegistry.Make<PlayReadyPopupHandler>("PlayReadyPopup", null, false);
			ready.missionItem = Missions(ready.transform);
			ready.boosters = Boosters(ready.transform);
			SceneRegistry.Make<ClearPopupHandler>("ClearPopup", null, false);
			SceneRegistry.Make<ContinuePopupHandler>("ContinuePopup", null, false);
			SceneRegistry.Make<BuyPopupHandler>("BuyPopup", null, false);
			StorePopup();
			SceneRegistry.Make<RewardPopupHandler>("RewardPopup", null, false);
			SceneRegistry.Make<HowToPlayPopupHandler>("HowToPlayPopup", null, false);
			SceneRegistry.Make<QuitPopupHandler>("QuitPopup", null, false);
			EditorScenes.AddToPlayScene();
		});
	}

	/// <summary>The three start boosters of a ready popup: bomb, rainbow, +moves.</summary>
	public static BoosterItem[] Boosters(Transform parent)
	{
		// Children booster0..booster2 get bomb, rainbow and moves in that order.
		BoosterItem[] boosters = Kids<BoosterItem>(parent, "booster", 3);
		BOOSTER_ITEM_TYPE[] types = { BOOSTER_ITEM_TYPE.BOMB, BOOSTER_ITEM_TYPE.RAINBOW, BOOSTER_ITEM_TYPE.MOVE };
		for(int i = 0; i < 3; i++) {
			boosters[i].type = types[i];
			// Each booster's button child carries a tk2dUIItem, a toggle button and a collider.
			boosters[i].button = SceneRegistry.Make<tk2dUIItem>("button", boosters[i].transform).gameObject;
			boosters[i].button.AddComponent<tk2dUIToggleButton>();
			boosters[i].button.AddComponent<BoxCollider>();
		}
		return boosters;
	}

	/// <summary>The coin store popup, closed; its like entry pays coins once.</summary>
	public static void StorePopup()
	{
		// The popup starts inactive. Its like entry rewards 50 under the item key "coin".
		StorePopupHandler store = SceneRegistry.Make<StorePopupHandler>("StorePopup", null, false);
		store.likeItem = SceneRegistry.Make<BankItem>("likeItem", store.transform);
		store.likeItem.itemKey = "coin";
		store.likeItem.rewardCount = 50;
	}

	/// <summary>A popup's goal list: four goals, each with its check mark.</summary>
	public static MissionItem Missions(Transform popup = null)
	{
		// With popup null, the goal list becomes a root object, as the world map's ready popup
		// uses it.
		MissionItem m = SceneRegistry.Make<MissionItem>("missionItem", popup);
		m.missions = Array.ConvertAll(Kids<Transform>(m.transform, "mission", 4), t => {
			SceneRegistry.Make<tk2dSprite>("Check", t);
			return t.gameObject;
		});
		m.missionIcons = Kids<tk2dSprite>(m.transform, "icon", 4);
		m.missionTexts = Kids<tk2dTextMesh>(m.transform, "text", 4);
		return m;
	}

	static Material[] Materials()
	{
		Material[] m = new Material[7];
		// Each slot gets its own new Material, so no two slots share one.
		for(int i = 0; i < m.Length; i++) m[i] = new Material();
		return m;
	}

	/// <summary>n children named name0.., each carrying T.</summary>
	public static T[] Kids<T>(Transform parent, string name, int n) where T : Component
	{
		T[] kids = new T[n];
		// Children are named name0, name1 and so on. An n of zero gives an empty array.
		for(int i = 0; i < n; i++) kids[i] = SceneRegistry.Make<T>(name + i, parent);
		return kids;
	}

	/// <summary>A prefab "Prefabs/name": a root carrying T, then whatever more it needs.</summary>
	public static void Prefab<T>(string name, Action<GameObject> more = null) where T : Component
	{
		EngineHost.RegisterPrefab("Prefabs/" + name, () => {
			// Every request builds a fresh object. The extra step runs after the root exists, so
			// it can read the root's T with GetComponent.
			GameObject go = SceneRegistry.Make<T>(name).gameObject;
			if(more != null) more(go);
			return go;
		});
	}
}
