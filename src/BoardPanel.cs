// The panel of a board cell: its definition and state, and the pooled tiles that show it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoardPanel
{
	/// <summary>
	/// DEFAULT is the cell's tile ("Panel" prefab), drawing the default panel and the panel's own
	/// look; BACK is the own object of a panel with a prefab of its own ("Conveyor", "Blocker").
	/// </summary>
	public enum TYPE
	{
		DEFAULT,
		BACK,
	}

	static readonly Dictionary<string, PANELS> looks = new Dictionary<string, PANELS> {
		{ "BasicPanel", PANELS.BASIC_PANEL },
		{ "EmptyPanel", PANELS.INVISIBLE_PANEL },
		{ "InvisibleObstructionPanel", PANELS.INVISIBLE_OBSTACLE_PANEL },
		{ "CreatorPanel", PANELS.BASIC_BLOCK_CREATOR_PANEL },
		{ "CreatorPiecePanel", PANELS.BASIC_BLOCK_CREATOR_PANEL },
		{ "FrostPanel", PANELS.COVERED_BLOCKER },
		{ "SnowPanel", PANELS.FIXED_MULTI_BLOCKER },
		{ "SnowmanPanel", PANELS.INCREASER },
		{ "LockedPanel", PANELS.LOCK },
		{ "CagePanel", PANELS.CAGE },
		{ "FactoryPanel", PANELS.INCREASER_CREATOR },
		{ "CavePanel", PANELS.BOSS_PANEL },
		{ "CreatorBombPanel", PANELS.MOVEBOMB_CREATOR },
		{ "CreatorSpiralPanel", PANELS.BLOCKER_CREATOR },
		{ "CreatorIcecreamPanel", PANELS.SINKER_CREATOR },
		{ "CreatorSpiralBombPanel", PANELS.BLOCKER_N_MOVEBOMB_CREATOR },
		{ "CreatorIcecreamBombPanel", PANELS.SINKER_N_MOVEBOMB_CREATOR },
		{ "CreatorIcecreamSpiralPanel", PANELS.SINKER_N_BLOCKER_CREATOR },
		{ "CakePanelA", PANELS.BIG_BLOCKER_A },
		{ "CakePanelB", PANELS.BIG_BLOCKER_B },
		{ "CakePanelC", PANELS.BIG_BLOCKER_C },
		{ "CakePanelD", PANELS.BIG_BLOCKER_D },
		{ "ColorBlockPanel", PANELS.COLOR_MATCH_BLOCKER },
		{ "LockedChestPanel", PANELS.LOCKED_OPENER },
		{ "StarFruitTreePanel", PANELS.FIXED_BOOSTER_AFFECTED_BLOCKER },
		{ "DirtPanel", PANELS.HIDDEN_BLOCKER },
		{ "PayDirtPanel", PANELS.HIDDEN_BLOCKER_WITH_GOLD },
		{ "CreatorChestKeyPanel", PANELS.OPENER_CREATOR },
		{ "CreatorIcecreamChestKeyPanel", PANELS.OPENER_N_SINKER_CREATOR },
		{ "CreatorSpiralChestKeyPanel", PANELS.OPENER_N_BLOCKER_CREATOR },
		{ "CreatorBombChestKeyPanel", PANELS.OPENER_N_MOVEBOMB_CREATOR },
		{ "CreatorMacaroonPanel", PANELS.BOOSTER_EFFECT_ABSORBER_CREATOR },
		{ "CreatorMacaroonIcecreamPanel", PANELS.BOOSTER_EFFECT_ABSORBER_N_SINKER_CREATOR },
		{ "CreatorMacaroonBombPanel", PANELS.BOOSTER_EFFECT_ABSORBER_N_MOVEBOMB_CREATOR },
		{ "CreatorMacaroonChestKeyPanel", PANELS.BOOSTER_EFFECT_ABSORBER_N_OPENER_CREATOR },
		{ "WellPanel", PANELS.BLOCK_SPREADER_AFTER_3_MATCH },
		{ "FruitsPizzaPanelA", PANELS.BIG_BLOCKER2_A },
		{ "FruitsPizzaPanelB", PANELS.BIG_BLOCKER2_B },
		{ "FruitsPizzaPanelC", PANELS.BIG_BLOCKER2_C },
		{ "FruitsPizzaPanelD", PANELS.BIG_BLOCKER2_D },
		{ "ConveyorPanel", PANELS.CONVEYOR },
		{ "BlockerPanel", PANELS.SWIPE_BLOCKER },
	};

	readonly Dictionary<TYPE, GameObject> layers = new Dictionary<TYPE, GameObject>();

	public object info;

	public BoardPanel(Board owner)
	{
		Owner = owner;
	}

	public Board Owner { get; private set; }
	public PanelDefinition PND { get; private set; }
	public int Durability { get; private set; }
	public int ColorIndex { get; private set; }

	public GameObject this[TYPE type]
	{
		get
		{
			GameObject go;
			layers.TryGetValue(type, out go);
			return go;
		}
	}

	public bool IsSolid() { return PND.IsSolid(this); }
	public bool IsFallable() { return PND.IsFallable(this); }
	public bool IsFillable() { return PND.IsFillable(this); }
	public bool IsMatchable() { return PND.IsMatchable(this); }
	public bool IsStealable() { return PND.IsStealable(this); }
	public bool IsSwitchable() { return PND.IsSwitchable(this); }
	public bool IsDestroyable() { return PND.IsDestroyable(this); }
	public bool IsSplashHitable() { return PND.IsSplashHitable(this); }
	public bool IsDestroyablePiece() { return PND.IsDestroyablePiece(this); }

	public void Reset(PanelDefinition pnd, int durability, object _info = null, int color = -1)
	{
		PND = pnd;
		Durability = durability;
		info = _info;
		ColorIndex = color;
		UpdateLayers();
	}

	/// <summary>
	/// Takes one layer off a destroyable panel, or all of it when forced; a colour block only
	/// breaks for its own colour (-1 is any). The panel scores destroyScore for each layer, and
	/// with none left it becomes a BasicPanel. onComplete gets whether it did.
	/// </summary>
	public void Destroy(bool isByMatch, bool force, int color, Action<bool> onComplete)
	{
		bool destroyed = false;
		PND.OnHit(this);
		if (force || (IsDestroyable() && (color < 0 || !(PND is ColorBlockPanel) || color == ColorIndex))) {
			int score = PND.destroyScore;
			Durability--;
			destroyed = force || Durability < 0;
			PND.OnHit(this, destroyed);
			if (destroyed) {
				Reset(Owner.GM.GetPanelType<BasicPanel>(), 0);
				Owner.IsNeedDropCheck = true;
				Owner.IsNeedMatchCheck = true;
			} else {
				UpdateLayers();
			}
			if (score > 0)
				Owner.GM.IncreaseScore(score, Owner.PT, 6);
		}
		if (onComplete != null)
			onComplete(destroyed);
	}

	void UpdateLayers()
	{
		foreach (GameObject go in layers.Values)
			BMPool.Abandon(go);
		layers.Clear();

		PANELS look = PANELS.NONE;
		for (Type t = PND.GetType(); t != null && !looks.TryGetValue(t.Name, out look); t = t.BaseType);
		string own = look == PANELS.CONVEYOR ? "Conveyor" : look == PANELS.SWIPE_BLOCKER ? "Blocker" : null;
		Panel tile = AddLayer(TYPE.DEFAULT, "Panel", own == null ? look : PANELS.NONE);
		if (PND.hasDefaultPanel) {
			tile.DefaultPanelInner.gameObject.SetActive(true);
			tile.UpdateDefaultPanel(Owner.PT);
		}
		if (own != null)
			AddLayer(TYPE.BACK, own, look);
	}

	/// <summary>
	/// Front panels are drawn before the piece (z -5), the others behind it (z 5).
	/// </summary>
	Panel AddLayer(TYPE type, string prefab, PANELS look)
	{
		Panel panel = BMPool.GetItem<Panel>(prefab, Owner.GM.transform);
		Vector3 pos = Owner.LocalPosition;
		pos.z = PND.isFront ? -5f : 5f;
		panel.transform.localPosition = pos;
		panel.Init(look, Durability, ColorIndex, info);
		panel.SetPanelTrackerPT(Owner.PT, info);
		layers[type] = panel.gameObject;
		return panel;
	}
}
