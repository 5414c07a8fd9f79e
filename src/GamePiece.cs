/*
 * Represents one piece on a board cell. It pairs a PieceDefinition with a color index, a
 * durability count and a GameObject taken from BMPool. Reset, or the full constructor, sets the
 * definition, derives the PIECES type and spawns the object through ChangePiece. Destroy and
 * Remove clear the definition and object and hand the old object back to the pool, either at once
 * or after a DOTween delay. When a hit leaves durability above zero, Invalidate re-runs Reset, so
 * a damaged piece gets a freshly spawned object. Drop tweens the object to its owner board's
 * position, speeding up under gravity, and may end with a bounce.
 */
using UnityEngine;
using System;
using DG.Tweening;
using PriveLio.Diagnostics;
using System.Collections.Generic;


public class GamePiece
{
	public enum STATE
	{
		STABLE = 0,
		DROP,
	}

	/// <summary>
	/// Set only by SetPieceType, which Reset calls. ChangePiece and GetImageName read it to name
	/// and initialise the block.
	/// </summary>
	public PIECES _myType = PIECES.NONE;
	/// <summary>
	/// Local scale right after autoScalePadded in ChangePiece. Drop squashes and bounces the piece
	/// relative to this scale and restores it afterwards.
	/// </summary>
	private Vector3 orgScale;
	private STATE state;
	private int colorIndex = -1;
	/// <summary>
	/// -1 is the initial unset value, and the setter never goes below it.
	/// </summary>
	private int durability = -1;
	private GameObject piece;
	private Board owner;
	private PieceDefinition pd;
	/// <summary>
	/// Starts at the level default. Reset passes its argument to Block.Init but does not overwrite
	/// this field, which the PD and FallBackTime setters use.
	/// </summary>
	private int fallBackTime;
	/// <summary>
	/// Current drop speed in units per second. It grows across consecutive Drop calls and returns
	/// to GM.startVelocity only in Reset and after a bounce.
	/// </summary>
	public float velocity;

	/// <summary>
	/// Leaves PD and GO null; nothing is spawned until Reset is called.
	/// </summary>
	public GamePiece( Board _Owner )
	{
		Owner = _Owner;
		fallBackTime = Owner.GM.CurrentLevel.defaultFallBackTime;
	}

	public GamePiece( Board _Owner, PieceDefinition _pd, int _colorIndex, int _durability, int _fallBackTime )
	{
		Owner = _Owner;
		fallBackTime = Owner.GM.CurrentLevel.defaultFallBackTime;
		Reset( _pd, _colorIndex, _durability, _fallBackTime );
	}

	public int ColorIndex
	{
		get { return colorIndex; }
		set
		{
			// Values below -1 are clamped, so -1 means no color; for example, -5 becomes -1.
			value = Mathf.Max( -1, value );
			if ( colorIndex == value )
			{
				return;
			}
			colorIndex = value;
		}
	}

	private GameManager GM
	{
		get
		{
			return JMFUtils.GM;
		}
	}

	public STATE State
	{
		get { return state; }
		private set
		{
			if ( state == value )
			{
				return;
			}
			state = value;
		}
	}

	public GameObject GO
	{
		get { return piece; }
		private set
		{
			piece = value;
			// Binds the new object by pointing its Block.Owner at this piece and snapping it to
			// the board's position. Assigning null only clears the reference.
			if ( piece != null && Owner != null )
			{
				piece.GetComponent<Block>().Owner = this;

				Position = Owner.Position;
			}
		}
	}

	public Board Owner
	{
		get { return owner; }
		set
		{
			if ( owner == value )
			{
				return;
			}
			owner = value;

			// Keeps the object's PieceTracker point in step with the board the piece now belongs
			// to.
			if ( GO != null )
			{
				GO.GetComponent<PieceTracker>().PT = owner.PT;
			}
		}
	}

	public PieceDefinition PD {

		get{ return pd; }

		private set {

			if ( pd == value ) {
				return;
			}

			pd = value;

			// Assigning a different non-null definition respawns the object through ChangePiece,
			// using the current color, durability and fall-back time. Assigning null only clears
			// it, as Destroy and Remove do.
			if ( pd != null ) {

				Debugger.Assert( ColorIndex < pd.imageNames.Length, "PieceDefinition.PD : Color index is wrong." );

				ChangePiece( colorIndex, durability, fallBackTime );

			}



		}
	}

	public int FallBackTime
	{
		get
		{
			// Only time bombs report a live value, read from their Block. Any other piece, or a
			// piece with no object, reads 0 rather than the stored field.
			if ( GO != null )
			{
				if ( PD is TimeBombPiece )
				{
					var _block = GO.GetComponent<Block>();

					return _block.MoveBombFallBackTime;
				}
			}
			return 0;
		}
		set
		{
			if ( fallBackTime == value )
			{
				return;
			}

			fallBackTime = value;
			// The new value reaches the Block only while a time bomb is on screen; otherwise it is
			// only stored for the next respawn through PD.
			if ( GO != null )
			{
				if ( PD is TimeBombPiece )
				{
					Debug.Log("___GamePiece :: " + fallBackTime);

					var _block = GO.GetComponent<Block>();
					_block.MoveBombFallBackTime = fallBackTime;
				}
			}
		}
	}

	public Vector3 Position
	{
		get
		{
			return GO == null ? Vector3.zero : GO.transform.position;
		}
		set
		{
			// With no object, writes are dropped silently, whereas LocalPosition asserts instead.
			if ( GO == null )
			{
				return;
			}
			GO.transform.position = value;
		}
	}
	public Vector3 LocalPosition
	{
		get
		{
			return GO == null ? Vector3.zero : GO.transform.localPosition;
		}
		set
		{
			Debugger.Assert( GO != null, "GamePiece.LocalPosition : GO is null" );
			GO.transform.localPosition = value;
		}
	}

	public int Durability
	{
		get { return durability; }
		set
		{
			// The floor is -1, so decrementing a durability that is already 0 or less leaves -1.
			value = Mathf.Max( -1, value );
			if ( durability == value )
			{
				return;
			}
			durability = value;
		}
	}

	/// <summary>
	/// False from the start of Drop until its last tween finishes, including any bounce.
	/// </summary>
	public bool IsStable
	{
		get { return State == STATE.STABLE; }
	}

	public void Reset( PieceDefinition _pd, int _colorIndex, int _durability, int _fallBackTime )
	{
		Debugger.Assert( _pd != null, "GamePiece.Reset : PieceDefinition is null." );

		// Durability counts the hits left, one image each, so 0..imageNames.Length is kept; a
		// value outside that is clamped into 0..imageNames.Length-1.
		if ( _durability < 0 || _durability > _pd.imageNames.Length )
		{
			_durability = Mathf.Clamp( _durability, 0, _pd.imageNames.Length-1 );
		}

		State = STATE.STABLE;
		velocity = GM.startVelocity;
		// Writing the pd field directly, not PD, skips the setter's ChangePiece call. The object
		// is then spawned once, after color and durability are in place.
		pd = _pd;
		ColorIndex = _colorIndex;
		durability = _durability;

		// SetPieceType must run before ChangePiece, which names and initialises the block from
		// _myType.
		SetPieceType( _pd );

		ChangePiece( _colorIndex, durability, _fallBackTime );
	}

	public int Destroy( bool isByMatch, bool performPower, bool force, bool isShowEffect, Action onComplete = null )
	{
		Debugger.Assert( PD != null, "GamePiece.Destroy : PieceDefinition is null." );
		Debugger.Assert( GO != null, "GamePiece.Destroy : GameObject is null." );
		
		var delay = 0f;
		var score = 0;

		var _pd = PD;
		var _piece = GO;

		// For example, durability 2 becomes 1: only the hit effect plays, the score stays 0, and
		// Invalidate respawns the piece with life 1. Durability 1 becomes 0, and the piece is
		// destroyed.
		--Durability;
		if ( Durability > 0 )
		{
			delay = PD.ShowHitEffect( this );

		}
		else
		{
			// Both branches play the destroy effect; with isShowEffect, a penguin's object is also
			// hidden at once.
			if ( isShowEffect )
			{
				delay = PD.ShowDestroyEffect( this );

				if (PD is PenguinPiece) 
				{
					GO.SetActive( false );
				}
			}
			else
			{
				delay = PD.ShowDestroyEffect( this );
			}

			if (performPower)
			{
				PD.PerformPower(this);
			}

			// Score is computed only when the piece is destroyed; on a plain hit it stays 0.
			score = PD.FireOnPieceDestroy( this, isByMatch );
		}

		var _colorIndex = ColorIndex;
		// The fall-back time is read from GO, so it is taken before GO is cleared too.
		var _fallBackTime = FallBackTime;

		// The definition and object were saved above. Clearing them here leaves this piece empty
		// while effects, pooling and any respawn work from the saved values.
		PD = null;
		GO = null;

		// With a delay, the object is pooled or respawned at once, and the score, onComplete and
		// mission collection run when the interval ends. Without a delay, the score is added
		// first, then Invalidate and onComplete run, and mission collection is not called.
		if ( delay > 0 )
		{
			Invalidate( _piece, _pd, _fallBackTime );

			var s = DOTween.Sequence();
			s.AppendInterval( delay );
			s.AppendCallback( () =>
				{
					// Score is added here only when the destruction did not come from a match; the
					// same value is also returned to the caller.
					if ( !isByMatch && score > 0 )
					{
						GM.IncreaseScore( score, Owner.PT, _colorIndex );
					}

					if ( onComplete != null )
						onComplete();

					if ( _pd.isMatchable )
						MissionCollectManager.ins.CollectNormalBlock( _piece, _pd, Owner.PT, _colorIndex );

				}
		    );
		}
		else
		{
			if ( !isByMatch && score > 0 )
			{
				GM.IncreaseScore( score, Owner.PT, _colorIndex );
			}

			Invalidate( _piece, _pd, _fallBackTime );

			if ( onComplete != null )
				onComplete();
		}
		return score;
	}

	public void Remove()
	{
		Remove( 0, null );
	}

	public void Remove(float delay, Action onComplete)
	{

		var _go = GO;

		// The piece reads as empty immediately, even when pooling its old object is delayed.
		PD = null;
		GO = null;

		if ( delay > 0 )
		{
			var s = DOTween.Sequence();
			s.AppendInterval( delay );
			s.AppendCallback( () =>
				{
					RemovePiece( _go );

					if ( onComplete != null )
						onComplete();
				}
			);
		}
		else
		{
			RemovePiece( _go );

			if ( onComplete != null )
				onComplete();
		}
	}

	public void Drop( bool isEndOfDrop, bool isDropFromSide, Action onComplete = null )
	{

		Debugger.Assert( GO != null, "GamePiece.Drop GO is null." );

		// Bonus mode uses a fixed speed; otherwise speed grows by gravity times frame time on each
		// call. For example, start 5, gravity 20 and a 0.05 s frame give 6, and the line below
		// caps the result at GM.maxVelocity.
		if ( GM.State == JMF_GAMESTATE.BONUS )
		{
			velocity = GM.bonusDropVelocity;
		}
		else
		{
			velocity += Time.deltaTime * GM.gravity;
		}
		velocity = Mathf.Min( GM.maxVelocity, velocity );

		var targetPos = Owner.Position;
		// The target keeps the object's own z, so depth order is unchanged.
		targetPos.z = GO.transform.position.z;
		State = STATE.DROP;

		// Before the move starts, tweens under id+1 (the color blink from ShineAndBlink) are
		// completed so the sprite ends on its final color, and any tween under id+2 is killed.
		if ( DOTween.IsTweening( GO.GetInstanceID () + 1 ) ) {
			DOTween.Complete( GO.GetInstanceID () + 1, false );
		}

		if ( DOTween.IsTweening( GO.GetInstanceID () + 2 ) ) {
			DOTween.Kill( GO.GetInstanceID () + 2, false );
		}

		// SetSpeedBased makes the second argument a speed, so travel time scales with distance.
		// The id lets RemovePiece complete this move.
		var tw = GO.transform.DOMove( targetPos, velocity )
						.SetSpeedBased()
						.SetEase( Ease.Linear )
						.SetId( GO.GetInstanceID() );

		Vector3 leftVec3 = Vector3.zero;
		if ( GM.useJellyBounce && !isDropFromSide)
		{
			// Squash grows with speed and is capped at GM.sloshingRatio. For example, start 5, max
			// 15 and velocity 10 give 0.5; with a cap of 0.2, the piece falls 20% narrower and 20%
			// taller.
			float sloshingRatio = Mathf.Min( GM.sloshingRatio, ( velocity - GM.startVelocity ) / ( GM.maxVelocity - GM.startVelocity ) );
			leftVec3 = orgScale * sloshingRatio;
			GO.transform.localScale = new Vector3( orgScale.x - leftVec3.x, orgScale.y + leftVec3.y, orgScale.z );
		}

		// 마지막 낙하 타일이 벽면에서 낙하할 경우에는 바운스가 필요 없다.
		if ( isEndOfDrop && !isDropFromSide )
		{
			// The bounce up and back is one yoyo of two loops, each lasting bounceDuration. The
			// jelly scale tweens are therefore inserted at 0 and at bounceDuration to match its
			// two halves. IsStable stays false until the whole sequence ends.
			tw.OnComplete( () =>
					{
						velocity = GM.startVelocity;

						// 복귀 모션
						var seq = DOTween.Sequence();
						{
							var v1 = targetPos + Vector3.up * ( GM.Size * GM.bounceRatio );
							var t1 = GO.transform.DOMove( v1, GM.bounceDuration ).SetEase( Ease.OutQuad ).SetLoops( 2, LoopType.Yoyo );
							seq.Append( t1 );

							if ( GM.useJellyBounce )
							{
								var vOrg  = new Vector3(orgScale.x * (1 + GM.sloshingRatio), orgScale.y * (1 - GM.sloshingRatio), orgScale.z);
								seq.Insert( 0, GO.transform.DOScale( vOrg, GM.bounceDuration ).SetEase( Ease.OutQuad ) );
								seq.Insert( GM.bounceDuration, GO.transform.DOScale( orgScale, GM.bounceDuration ).SetEase( Ease.InQuad ) );
							}

							seq.OnComplete( () =>
								{
									State = STATE.STABLE;

									// 반동 모션 중 다른 경로로 떨어져 위치가 변경된 타일이 있을 수 있다.
									if ( GO != null && Owner != null )
									{
										GO.transform.position = Owner.Position;
									}

									if ( onComplete != null )
										onComplete();
								}
							 );
						}
					}
			 );
		}
		else
		{
			// Without a bounce, velocity is not reset, so this piece's next Drop keeps
			// accelerating from its current speed.
			tw.OnComplete( () =>
					{
						State = STATE.STABLE;
						if ( GO != null && Owner != null )
						{
							GO.transform.position = Owner.Position;
						}

						if ( onComplete != null )
							onComplete();
					} );
		}
	}

	public bool IsMatchable()
	{
		Debugger.Assert( PD != null, "GamePiece.IsMatchable : PD is null." );

		return PD.isMatchable;
	}
	
	public bool IsFallable()
	{
		Debugger.Assert( PD != null, "GamePiece.AllowGravity : PD is null." );

		return PD.isFallable;
	}

	public bool IsDestroyable()
	{
		Debugger.Assert( PD != null, "GamePiece.IsDestroyable : PD is null." );

		return PD.isDestroyable;
	}

	public bool IsSlidableSide()
	{
		Debugger.Assert( PD != null, "GamePiece.IsSlidableSide : PD is null." );

		// A fallable piece never reports side sliding, whatever its definition says.
		if ( IsFallable() )
			return false;

		return PD.isSlidableSide;
	}

	public bool IsSplashHitable()
	{
		Debugger.Assert( PD != null, "GamePiece.IsSplashHitable : PD is null." );

		return PD.isSplashHitable;
	}

	public void ShineAndBlink()
	{
		Debugger.Assert( PD != null, "GamePiece.ShineAndBlink : PD is null." );

		Debugger.Assert( GO != null, "GamePiece.ShineAndBlink GO is null." );

		Debugger.Assert( GO.GetComponent<Block>().isShinable, "GamePiece.ShineAndBlink Can not shine - " + GO.name );

		var sr = GO.GetComponent<SpriteRenderer> ();
		// The sprite is darkened to half grey, then three yoyo loops go to white, back to grey and
		// to white again. The tween uses id+1 so Drop and RemovePiece can find it.
		sr.color = new Color (0.5f, 0.5f, 0.5f, 1f);

		sr.DOColor ( Color.white, 0.3f ).SetLoops (3, LoopType.Yoyo).SetId(GO.GetInstanceID()+1);
	}

	private void ChangePiece( string name )
	{
		// Spawns a pooled object by prefab name, and unlike the overload below it skips
		// Block.Init.
		RemovePiece( GO );

		GO = BMPool.GetItem( name );
		GO.transform.parent = GM.gameObject.transform;
		GO.GetComponent<PieceTracker>().PT = Owner.PT;

		JMFUtils.autoScalePadded( GO );

		orgScale = GO.transform.localScale;

		PD.FireOnPieceCreate( this );
	}

	private void ChangePiece( int _colorIndex, int life, int _fallBackTime )
	{
		RemovePiece( GO );

		// Every piece kind uses the same "Piece" pool item; Block.Init below gives it its type,
		// color, life and fall-back time.
		GO = BMPool.GetItem( "Piece" );

		List<PIECES> listOfNeedingColor = new List<PIECES>
		{
			PIECES.NORMAL,
			PIECES.CHAMELEON,
			PIECES.HORIZONTAL,
			PIECES.VERTICAL,
			PIECES.X,
			PIECES.BOMB,
			PIECES.CLIMBER,
			PIECES.DOUBLE_LIFE,
			PIECES.MOVEBOMB,
			PIECES.TWOTWO
		};
		// Only types that carry a color get it in the object name, taken from the index cast to
		// COLOR_TYPE.
		if (listOfNeedingColor.Contains(_myType))
			GO.name = _myType.ToString() + "_" + ((COLOR_TYPE)_colorIndex).ToString();
		else GO.name = _myType.ToString();

		GO.transform.parent = GM.gameObject.transform;
		// The tracker is set here explicitly because the Owner setter updates only an object that
		// already exists.
		GO.GetComponent<PieceTracker> ().PT = Owner.PT;
		GO.transform.localRotation = Quaternion.identity;

		GO.GetComponent<Block>().Init( _myType, _colorIndex, life, _fallBackTime );

		JMFUtils.autoScalePadded(GO);

		// Captured after autoScalePadded, so Drop's squash and bounce return to the fitted size.
		orgScale = GO.transform.localScale;

		PD.FireOnPieceCreate( this );
	}

	private void RemovePiece(GameObject go)
	{
		if ( go != null )
		{
			Debugger.Assert( go != null, "GamePiece.RemovePiece GameObject NULL" );

			// A running move is completed rather than killed, and the blink is killed, before the
			// object goes back to BMPool for reuse.
			if ( DOTween.IsTweening( go.GetInstanceID() ) ) {
				DOTween.Complete( go.GetInstanceID() );
			}

			if ( DOTween.IsTweening( go.GetInstanceID() + 1 ) ) {
				DOTween.Kill( go.GetInstanceID() + 1, false );
			}

			BMPool.Abandon( go );
		}
	}

	private void Invalidate(GameObject _piece, PieceDefinition _pd, int _fallBackTime)
	{
		RemovePiece( _piece );

		// Durability above zero means a hit rather than a kill, so the same definition and color
		// are respawned with the remaining life.
		if ( Durability > 0 )
		{
			Reset( _pd, ColorIndex, Durability, _fallBackTime );
		}
	}

	public override string ToString()
	{
		return string.Format( "GP[Point:{0}, PD:{1}, Color:{2}]",
			Owner == null ? "(?,?)" : Owner.PT.ToString(),
			PD == null ? "Unknown" : PD.GetType().FullName, ColorIndex );
	}

	void SetPieceType(PieceDefinition _pd)
	{
		// Checks run in order, and the first matching definition type wins; anything unmatched
		// gives PIECES.NONE. GetPieceType below uses the same mapping without touching _myType.
		if (_pd is NormalPiece) 
		{
			_myType = PIECES.NORMAL;
		}
		else if (_pd is HorizontalPiece) 
		{
			_myType = PIECES.HORIZONTAL;
		}
		else if (_pd is VerticalPiece) 
		{
			_myType = PIECES.VERTICAL;
		}
		else if (_pd is BombPiece) 
		{
			_myType = PIECES.BOMB;
		}
		else if (_pd is SpecialFive) 
		{
			_myType = PIECES.DESTROY_ALL;
		}
		else if (_pd is IcePopPiece) 
		{
			_myType = PIECES.SINKER_1;
		}
		else if (_pd is IcecreamConePiece) 
		{
			_myType = PIECES.SINKER_2;
		}
		else if (_pd is TimeBombPiece) 
		{
			_myType = PIECES.MOVEBOMB;
		}
		else if (_pd is SpiralSnowPiece) 
		{
			_myType = PIECES.BOOSTER_EFFECT_ABSORBER_1;
		}
		else if (_pd is PenguinPiece) 
		{
			_myType = PIECES.CLIMBER;
		}
		else if (_pd is MysteryPiece) 
		{
			_myType = PIECES.RANDOM_CHANGER;
		}
		else if (_pd is ChameleonPiece) 
		{
			_myType = PIECES.CHAMELEON;
		}
		else if (_pd is YetiBallPiece) 
		{
			_myType = PIECES.BOSS_ATTACKER;
		}
		else if (_pd is GhostPiece) 
		{
			_myType = PIECES.BOMB_GIVER;
		}
		else if (_pd is FrogPiece) 
		{
			_myType = PIECES.BOMB_JUMPER;
		}
		else if (_pd is BlueberryPuddingPiece) 
		{
			_myType = PIECES.BOOSTER_EFFECT_ABSORBER_2;
		}
		else if (_pd is TeddyBearPiece) 
		{
			_myType = PIECES.SINKER_3;
		}
		else if (_pd is TubePiece) 
		{
			_myType = PIECES.SINKER_4;
		}
		else if (_pd is ChestKeyPiece) 
		{
			_myType = PIECES.OPENER;
		}
		else if (_pd is RaspberryMacaroonPiece) 
		{
			_myType = PIECES.BOOSTER_EFFECT_ABSORBER_3;
		}
		else if (_pd is SandboxPiece) 
		{
			_myType = PIECES.SINKER_5;
		}
		else if (_pd is ToyCarPiece) 
		{
			_myType = PIECES.SINKER_6;
		}
		else if (_pd is XPiece) 
		{
			_myType = PIECES.X;
		}
		else _myType = PIECES.NONE;
	}

	public static PIECES GetPieceType(PieceDefinition _pd)
	{
		if (_pd is NormalPiece) 
		{
			return PIECES.NORMAL;
		}
		else if (_pd is HorizontalPiece) 
		{
			return PIECES.HORIZONTAL;
		}
		else if (_pd is VerticalPiece) 
		{
			return PIECES.VERTICAL;
		}
		else if (_pd is BombPiece) 
		{
			return PIECES.BOMB;
		}
		else if (_pd is SpecialFive) 
		{
			return PIECES.DESTROY_ALL;
		}
		else if (_pd is IcePopPiece) 
		{
			return PIECES.SINKER_1;
		}
		else if (_pd is IcecreamConePiece) 
		{	
			return PIECES.SINKER_2;
		}
		else if (_pd is TimeBombPiece) 
		{
			return PIECES.MOVEBOMB;
		}
		else if (_pd is SpiralSnowPiece) 
		{
			return PIECES.BOOSTER_EFFECT_ABSORBER_1;
		}
		else if (_pd is PenguinPiece) 
		{
			return PIECES.CLIMBER;
		}
		else if (_pd is MysteryPiece) 
		{
			return PIECES.RANDOM_CHANGER;
		}
		else if (_pd is ChameleonPiece) 
		{
			return PIECES.CHAMELEON;
		}
		else if (_pd is YetiBallPiece) 
		{
			return PIECES.BOSS_ATTACKER;
		}
		else if (_pd is GhostPiece) 
		{
			return PIECES.BOMB_GIVER;
		}
		else if (_pd is FrogPiece) 
		{
			return PIECES.BOMB_JUMPER;
		}
		else if (_pd is BlueberryPuddingPiece) 
		{
			return PIECES.BOOSTER_EFFECT_ABSORBER_2;
		}
		else if (_pd is TeddyBearPiece) 
		{
			return PIECES.SINKER_3;
		}
		else if (_pd is TubePiece) 
		{
			return PIECES.SINKER_4;
		}
		else if (_pd is ChestKeyPiece) 
		{
			return PIECES.OPENER;
		}
		else if (_pd is RaspberryMacaroonPiece) 
		{
			return PIECES.BOOSTER_EFFECT_ABSORBER_3;
		}
		else if (_pd is SandboxPiece) 
		{
			return PIECES.SINKER_5;
		}
		else if (_pd is ToyCarPiece) 
		{
			return PIECES.SINKER_6;
		}
		else if (_pd is XPiece) 
		{
			return PIECES.X;
		}
		else return PIECES.NONE;
	}

	public string GetImageName(int index = -1)
	{
		string[] nameArray = new string[0];
		// Reads _myType and the colorIndex field. Single-image types return a fixed name, and
		// unlisted types fall back to block_red. Other types index an array whose size differs by
		// type, such as seven for NORMAL and two for BOOSTER_EFFECT_ABSORBER_2, so colorIndex must
		// fall within that array.
		switch (_myType) 
		{
		case PIECES.NORMAL:
			nameArray = new string[]{
				"block_red",
				"block_yellow",
				"block_green",
				"block_blue",
				"block_purple",
				"block_orange",
				"block_skyblue"
			};
			break;
		case PIECES.HORIZONTAL:
			nameArray = new string[]{
				"h_red",
				"h_yellow",
				"h_green",
				"h_blue",
				"h_purple",
				"h_orange",
				"h_skyblue"
			};
			break;
		case PIECES.VERTICAL:
			nameArray = new string[]{
				"v_red",
				"v_yellow",
				"v_green",
				"v_blue",
				"v_purple",
				"v_orange",
				"v_skyblue"
			};
			break;
		case PIECES.BOMB:
			nameArray = new string[] {
				"bomb_red",
				"bomb_yellow",
				"bomb_green",
				"bomb_blue",
				"bomb_purple",
				"bomb_orange",
				"bomb_skyblue"
			};
			break;
		case PIECES.DESTROY_ALL:
			return "rainbow";
		case PIECES.SINKER_1:
			return "sinker_1";
		case PIECES.SINKER_2:
			return "sinker_2";
		case PIECES.MOVEBOMB:
			nameArray = new string[] {
				"movebomb_red",
				"movebomb_yellow",
				"movebomb_green",
				"movebomb_blue",
				"movebomb_purple",
				"movebomb_orange"
			};
			break;
		case PIECES.BOOSTER_EFFECT_ABSORBER_1:
			return "boost_effect_absorber_1";
		case PIECES.CLIMBER:
			nameArray = new string[] {
				"climber_red",
				"climber_yellow",
				"climber_green",
				"climber_blue",
				"climber_purple",
				"climber_orange",
			};
			break;
		case PIECES.RANDOM_CHANGER:
			nameArray = new string[] {
                "random_red",
                "random_yellow",
                "random_green",
                "random_blue",
                "random_purple",
                "random_orange"
			};
			break;
		case PIECES.CHAMELEON:
			nameArray = new string[] {
				"block_red",
				"block_yellow",
                "block_green",
                "block_blue",
                "block_purple",
                "block_orange"
			};
			break;
		case PIECES.BOSS_ATTACKER:
			nameArray = new string[] {
                "boss_attacker_red",
                "boss_attacker_yellow",
                "boss_attacker_green",
                "boss_attacker_blue",
                "boss_attacker_purple",
                "boss_attacker_orange"
			};
			break;
		case PIECES.BOMB_GIVER:
			nameArray = new string[] {
				"ghost_01",
				"ghost_02",
				"ghost_03",
				"ghost_04",
			};
			break;
		case PIECES.BOMB_JUMPER:
			nameArray = new string[] {
				"frog_red",
            	"frog_yellow",
            	"frog_green",
            	"frog_blue",
            	"frog_purple",
            	"frog_orange"
			};
			break;
		case PIECES.BOOSTER_EFFECT_ABSORBER_2:
			nameArray = new string[] {
				"boost_effect_absorber_2_1",
				"boost_effect_absorber_2_2"
			};
			break;
		case PIECES.SINKER_3:
			return "sinker_3";
		case PIECES.SINKER_4:
			return "sinker_4";
		case PIECES.OPENER:
			nameArray = new string[] {
                "chestKey_red",
                "chestKey_yellow",
                "chestKey_green",
                "chestKey_blue",
                "chestKey_purple",
                "chestKey_orange"
			};
			break;
		case PIECES.BOOSTER_EFFECT_ABSORBER_3:
			return "boost_effect_absorber_3";
		case PIECES.SINKER_5:
			return "sinker_5";
		case PIECES.SINKER_6:
			return "sinker_6";
		case PIECES.X:
			nameArray = new string[] {
				"x_red",
				"x_yellow",
				"x_green",
				"x_blue",
				"x_purple",
				"x_orange",
				"x_skyblue"
			};
			break;
		default:
			return "block_red";
		}

		return nameArray[colorIndex];
	}
}
