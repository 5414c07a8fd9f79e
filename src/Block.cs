// The pooled object of a piece: its sprite by type and colour, and the counts of some types on the board.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Block : BMRecycler
{
	public const int BLOCK_COUNT = 9;

	public tk2dSprite image;
	public bool isShinable;

	static int generation;

	/// <summary>
	/// The component that marks (and counts) each kind of block; the object carries the one of its
	/// kind enabled.
	/// </summary>
	static readonly Dictionary<PIECES, Type> kinds = new Dictionary<PIECES, Type> {
		{ PIECES.SINKER_1, typeof(IcePop) }, { PIECES.SINKER_2, typeof(IcecreamCone) },
		{ PIECES.SINKER_3, typeof(TeddyBear) }, { PIECES.SINKER_4, typeof(Tube) },
		{ PIECES.SINKER_5, typeof(Sandbox) }, { PIECES.SINKER_6, typeof(ToyCar) },
		{ PIECES.MOVEBOMB, typeof(TimeBomb) }, { PIECES.BOOSTER_EFFECT_ABSORBER_1, typeof(SpiralSnow) },
		{ PIECES.BOOSTER_EFFECT_ABSORBER_3, typeof(RaspberryMacaroon) }, { PIECES.RANDOM_CHANGER, typeof(Mystery) },
		{ PIECES.CLIMBER, typeof(Penguin) }, { PIECES.BOSS_ATTACKER, typeof(YetiBall) },
	};

	PIECES type = PIECES.NONE;
	int life = -1;
	int countedIn = -1;

	public static int TotalCount_Climber { get; private set; }
	public static int TotalCount_Opener { get; private set; }
	public static int TotalCount_Sinker1 { get; private set; }
	public static int TotalCount_Sinker2 { get; private set; }
	public static int TotalCount_Sinker3 { get; private set; }
	public static int TotalCount_Sinker4 { get; private set; }
	public static int TotalCount_Sinker5 { get; private set; }
	public static int TotalCount_Sinker6 { get; private set; }

	public GamePiece Owner { get; set; }
	public int MoveBombFallBackTime { get; set; }

	/// <summary>
	/// Blocks counted before this are not taken off the new counts when they go back to the pool.
	/// </summary>
	public static void ResetTotalCount()
	{
		generation++;
		TotalCount_Climber = 0;
		TotalCount_Opener = 0;
		TotalCount_Sinker1 = 0;
		TotalCount_Sinker2 = 0;
		TotalCount_Sinker3 = 0;
		TotalCount_Sinker4 = 0;
		TotalCount_Sinker5 = 0;
		TotalCount_Sinker6 = 0;
	}

	/// <summary>
	/// life is the durability left; it picks the frame of types drawn by durability.
	/// </summary>
	public void Init(PIECES _type, int colorIndex, int _life, int fallBackTime)
	{
		Uncount();
		type = _type;
		life = _life;
		ChangeTotalCount(type, 1);
		countedIn = generation;
		isShinable = type != PIECES.NONE;
		MoveBombFallBackTime = fallBackTime;
		ChangeColor(colorIndex);
		EnableKind();
	}

	public void ChangeColor(int colorIndex)
	{
		image.spriteName = GetSpriteName(type, colorIndex, life);
	}

	public void LargeExplosion()
	{
		transform.DOScale(transform.localScale * 2f, 0.5f);
	}

	public void SmallExplosion()
	{
		transform.DOScale(transform.localScale * 1.3f, 0.5f);
	}

	/// <summary>
	/// Back in the pool the object is counted no more and takes its pool name "Piece" again.
	/// </summary>
	public override void Release()
	{
		base.Release();
		Uncount();
		type = PIECES.NONE;
		EnableKind();
		Owner = null;
		gameObject.name = "Piece";
	}

	void EnableKind()
	{
		Type kind;
		kinds.TryGetValue(type, out kind);
		if (kind != null && gameObject.GetComponent(kind) == null)
			gameObject.AddComponent(kind);
		foreach (Block block in GetComponents<Block>()) {
			if (block.GetType() != typeof(Block))
				block.enabled = block.GetType() == kind;
		}
	}

	void Uncount()
	{
		if (countedIn == generation)
			ChangeTotalCount(type, -1);
		countedIn = -1;
	}

	static string GetSpriteName(PIECES type, int colorIndex, int life)
	{
		string color = ((COLOR_TYPE)colorIndex).ToString().ToLower();
		switch (type) {
		case PIECES.NORMAL:
		case PIECES.CHAMELEON: return "block_" + color;
		case PIECES.HORIZONTAL: return "h_" + color;
		case PIECES.VERTICAL: return "v_" + color;
		case PIECES.BOMB: return "bomb_" + color;
		case PIECES.X: return "x_" + color;
		case PIECES.MOVEBOMB: return "movebomb_" + color;
		case PIECES.CLIMBER: return "climber_" + color;
		case PIECES.RANDOM_CHANGER: return "random_" + color;
		case PIECES.BOSS_ATTACKER: return "boss_attacker_" + color;
		case PIECES.BOMB_JUMPER: return "frog_" + color;
		case PIECES.OPENER: return "chestKey_" + color;
		case PIECES.DESTROY_ALL: return "rainbow";
		case PIECES.BOMB_GIVER: return "ghost_01";
		case PIECES.BOOSTER_EFFECT_ABSORBER_1: return "boost_effect_absorber_1";
		case PIECES.BOOSTER_EFFECT_ABSORBER_3: return "boost_effect_absorber_3";
		case PIECES.BOOSTER_EFFECT_ABSORBER_2: return "boost_effect_absorber_2_" + Mathf.Clamp(life, 1, 2);
		}
		return type.ToString().ToLower();
	}

	static void ChangeTotalCount(PIECES type, int coef)
	{
		switch (type) {
		case PIECES.CLIMBER: TotalCount_Climber += coef; break;
		case PIECES.OPENER: TotalCount_Opener += coef; break;
		case PIECES.SINKER_1: TotalCount_Sinker1 += coef; break;
		case PIECES.SINKER_2: TotalCount_Sinker2 += coef; break;
		case PIECES.SINKER_3: TotalCount_Sinker3 += coef; break;
		case PIECES.SINKER_4: TotalCount_Sinker4 += coef; break;
		case PIECES.SINKER_5: TotalCount_Sinker5 += coef; break;
		case PIECES.SINKER_6: TotalCount_Sinker6 += coef; break;
		}
	}
}
