/*
 * Plays the "item collected" flight for mission goals and raises the matching relay event once it
 * is handed off. Each Animate method returns early unless the game is in PLAY, takes a pooled
 * sprite object, names its sprite, places it on the cell or piece, scales it and passes an object
 * array (object, type tag, sometimes an index) to the overlay handler together with a callback
 * that fires a JMFRelay event. CollectNormalBlock and CollectBoosterBlock first raise the
 * GameManager's match counters and compute the remaining count against the level's targets. The
 * shared instance is set in Start or through the ins setter.
 */
using System;
using UnitySteer2D;
using UnityEngine;
using PriveLio.Diagnostics;

public class MissionCollectManager : MonoBehaviour {
	/// <summary>
	/// Single shared reference; whichever component runs Start last, or the last ins assignment,
	/// wins, and it is null until one of them has happened.
	/// </summary>
	static MissionCollectManager instance;

	/// <summary>
	/// WIDTH and HEIGHT bound only the scan in FindFairyGroupRoot, which assumes a 9 by 9 grid in
	/// the level's flat arrays.
	/// </summary>
	const int WIDTH = 9;
	const int HEIGHT = 9;

	public static MissionCollectManager ins
	{
		get { return MissionCollectManager.instance; }
		set { MissionCollectManager.instance = value; }
	}

	void Start ()
	{
		instance = this;
	}
	
	/// <summary>
	/// Re-reads JMFUtils.GM on every access rather than caching it.
	/// </summary>
	GameManager GM { get { return JMFUtils.GM; } }


	#region Sinker

	/// <summary>
	/// remainCount is not computed here; the caller's value is captured by the callback and
	/// reported as given. The sprite comes from the board's current piece with colour index -1.
	/// </summary>
	public void CollectSinker( Board bd, SINKER_TYPE _type, int remainCount ) {
		// Outside PLAY nothing is pooled and no relay event fires, so the displayed count is not
		// updated either.
		if( GM.State != JMF_GAMESTATE.PLAY ) return;

		GameObject animatedSprite = BMPool.GetItem( "GainedMissionItem2", GM.transform );
		animatedSprite.GetComponent<tk2dSprite>().spriteName = bd.Piece.GetImageName( -1 );
		
		animatedSprite.transform.position = bd.Position;
		
		JMFUtils.autoScale( animatedSprite );
		
		// Element 0 is the flying object and element 1 the type tag; the normal and booster
		// variants append a third element.
		object[] param = new object[2];
		param[0] = animatedSprite;
		param[1] = _type.ToString();
	
		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
			JMFRelay.FireOnCollectTreasureForDisplay( _type, remainCount );
			} );
	}
	#endregion



	#region Normal block

	/// <summary>
	/// Key pieces never count, and nothing is counted unless the level is a clear-normal-block
	/// game.
	/// </summary>
	public void CollectNormalBlock( GameObject go, PieceDefinition pd, Point _pt, int colorIndex )
	{
		if( pd is ChestKeyPiece ) return;
		if( GM.CurrentLevel.isClearNormalBlockGame == false ) return;

		Board bd = GM[_pt];

		// The counter rises before the remaining check, so matches past the target still count but
		// stop animating. With numToGet[2] = 5, the fifth match gives 5 - 5 = 0 and animates; the
		// sixth gives -1 and is skipped.
		GM.blockMatchCounts[colorIndex] ++;

		int remainCount = GM.CurrentLevel.numToGet[colorIndex] - GM.blockMatchCounts[colorIndex];

		if( remainCount >= 0 ) {
			AnimateCollectNormalBlock( go, bd, pd, colorIndex, remainCount );
		}
	}

	public void AnimateCollectNormalBlock( GameObject go, Board bd, PieceDefinition pd, int colorIndex, int remainCount)
	{
		if( GM.State != JMF_GAMESTATE.PLAY ) return;
		
		GameObject animatedSprite = BMPool.GetItem( "GainedMissionItem2", GM.transform );
		// The image is taken from the board's current piece at the given colour index, not from
		// pd.
		animatedSprite.GetComponent<tk2dSprite>().spriteName = bd.Piece.GetImageName( colorIndex );
		
		animatedSprite.transform.position = bd.Position;
		
		JMFUtils.autoScale( animatedSprite );
		
		object[] param = new object[3];
		param[0] = animatedSprite;
		// "NORMAL" plus the colour index tells the overlay handler which colour counter the item
		// flies to.
		param[1] = "NORMAL";
		param[2] = colorIndex;
		
		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
				JMFRelay.FireOnCollectJewel( colorIndex, remainCount );
			} 
		);
	}
	#endregion



	#region Booster

	public void CollectBoosterBlock( SJ_COMBINE_TYPE combineType, GamePiece gp, PieceDefinition pd, GameObject go, int colorIndex)
	{
		if( GM.CurrentLevel.isCollectBoosterGame == false ) return;

		// The enum's integer value indexes both specialMatchCounts and the level's specialPieces
		// targets, so the two arrays must follow the enum order.
		int typeIndex = (int)combineType;

		GM.specialMatchCounts[typeIndex] ++;

		// This check runs only after specialMatchCounts has already been indexed with the same
		// value.
		Debugger.Assert( GM.CurrentLevel.specialPieces.Length > typeIndex, string.Format( "{0}/{1} CollectSpecialJewel out of index !!!", GM.CurrentLevel.specialPieces.Length, typeIndex ) );

		// 특수피스 모은 갯수
		int remainCount = GM.CurrentLevel.specialPieces[typeIndex] - GM.specialMatchCounts[typeIndex];

		// Same rule as normal blocks: with a target of 3, the third booster gives 0 and animates,
		// the fourth gives -1 and is skipped.
		if( remainCount >= 0 ) {
			AnimateCollectBoosterBlock( gp, pd, go, colorIndex, combineType, remainCount );
		}
	}
	public void AnimateCollectBoosterBlock( GamePiece gp, PieceDefinition pd, GameObject go, int colorIndex, SJ_COMBINE_TYPE combineType, int remainCount )
	{
		if( GM.State != JMF_GAMESTATE.PLAY ) return;
		
		GameObject animatedSprite = BMPool.GetItem( "GainedMissionItem2", GM.transform );
		
		// R, RR and X get fixed mission icons; every other combine type shows the piece's own
		// image for the colour index.
		if( combineType == SJ_COMBINE_TYPE.R || combineType == SJ_COMBINE_TYPE.RR || combineType == SJ_COMBINE_TYPE.X ) {
			animatedSprite.GetComponent<tk2dSprite>().spriteName = GetSpecialMatchMissionBlockName( combineType );
		} else {
			animatedSprite.GetComponent<tk2dSprite>().spriteName = gp.GetImageName( colorIndex );
		}
		
		// Positioned on the piece itself rather than on its board cell.
		animatedSprite.transform.position = gp.Position;
		
		JMFUtils.autoScale( animatedSprite.gameObject );
		
		object[] param = new object[3];
		param[0] = animatedSprite.gameObject;
		param[1] = "BOOSTER_BLOCK";
		// The combine type's integer value is passed so the handler can pick the booster counter.
		param[2] = (int)combineType;
		
		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
				JMFRelay.FireOnCollectSpecialJewel( combineType, remainCount );
			} );
	}
	/// <summary>
	/// LR shares "mission_l" and BR shares "mission_b" with the plain types; any type not listed
	/// returns an empty string.
	/// </summary>
	private string GetSpecialMatchMissionBlockName( SJ_COMBINE_TYPE type ) 
	{
		string imageName = string.Empty;

		switch( type ) {
		case SJ_COMBINE_TYPE.L:		imageName = "mission_l";		break;
		case SJ_COMBINE_TYPE.LL:	imageName = "mission_l_l";		break;
		case SJ_COMBINE_TYPE.LB:	imageName = "mission_b_l";		break;
		case SJ_COMBINE_TYPE.LR:	imageName = "mission_l";		break;
		case SJ_COMBINE_TYPE.B:		imageName = "mission_b";		break;
		case SJ_COMBINE_TYPE.BB:	imageName = "mission_b_b";		break;
		case SJ_COMBINE_TYPE.BR:	imageName = "mission_b";		break;
		case SJ_COMBINE_TYPE.R:		imageName = "rainbow";			break;
		case SJ_COMBINE_TYPE.RR:	imageName = "mission_rb_rb";	break;
		case SJ_COMBINE_TYPE.X:		imageName = "mission_x";		break;
		default:																	break;
		}

		return imageName;
	}

	#endregion Booster



	#region Booster Effect
	// 스피랄 설탕 흡수 boost_effect_absorber_1
	public void AnimateCollectBoosterEffectAbsorber1( GamePiece gp )
	{
		// The remaining total is read from SpiralSnow.TotalCount when the callback runs, not when
		// this method is called, unlike the captured remainCount in the collect methods.
		if( GM.State != JMF_GAMESTATE.PLAY ) return;

		GameObject animatedSprite = BMPool.GetItem( "GainedMissionItem2", GM.transform );
		animatedSprite.GetComponent<tk2dSprite>().spriteName = "boost_effect_absorber_1";

		animatedSprite.transform.position = gp.Position;

		JMFUtils.autoScale( animatedSprite.gameObject );

		object[] param = new object[2];
		param[0] = animatedSprite.gameObject;
		param[1] = "SpiralSnow" ;

		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
			JMFRelay.onChangeRemainSpiralSnow( SpiralSnow.TotalCount );
		} );

	}
	
	// 블루베리 푸딩 흡수 boost_effect_absorber_2
	public void AnimateCollectBoosterEffectAbsorber2( GamePiece gp )
	{
		// Same pattern as absorber 1; the count sent is BlueberryPuddingPiece.TotalCount at
		// callback time.
		if( GM.State != JMF_GAMESTATE.PLAY ) return;
		
		GameObject animatedSprite = BMPool.GetItem( "GainedMissionItem2", GM.transform );
		animatedSprite.GetComponent<tk2dSprite>().spriteName = "boost_effect_absorber_2";
		
		animatedSprite.transform.position = gp.Position;
		
		JMFUtils.autoScale( animatedSprite.gameObject );
		
		object[] param = new object[2];
		param[0] = animatedSprite.gameObject;
		param[1] = "BlueberryPudding" ;
		
		GM.playOverlayHandler.AnimateGainMissionItem( param,
		                                             () => {
			JMFRelay.onChangeRemainBlueberryPudding( BlueberryPuddingPiece.TotalCount );
		} );
		
	}

	// 라즈베리 마카롱 흡수 boost_effect_absorber_3
	public void AnimateCollectBoosterEffectAbsorber3( GamePiece gp )
	{
		// Same pattern as absorber 1; the count sent is RaspberryMacaroon.TotalCount at callback
		// time.
		if( GM.State != JMF_GAMESTATE.PLAY ) return;
		
		GameObject animatedSprite = BMPool.GetItem( "GainedMissionItem2", GM.transform );
		animatedSprite.GetComponent<tk2dSprite>().spriteName = "boost_effect_absorber_3";
		
		animatedSprite.transform.position = gp.Position;
		
		JMFUtils.autoScale( animatedSprite.gameObject );
		
		object[] param = new object[2];
		param[0] = animatedSprite.gameObject;
		param[1] = "RaspberryMacaroon" ;
		
		GM.playOverlayHandler.AnimateGainMissionItem( param,
		                                             () => {
			JMFRelay.onChangeRemainRaspberryMacaroon( RaspberryMacaroon.TotalCount );
		} );
		
	}

	#endregion Booster Effect



	#region Mission block

	/// <summary>
	/// Raises no relay event itself; the optional callback is run only after a null check.
	/// "Snowman" picks "mission_virus", and any other type string, including null, picks "wire"
	/// while the string is still passed on as the tag.
	/// </summary>
	public void AnimatePanelCollectMission( BoardPanel bp, GameObject go, string type, Action callback = null )
	{
		// Returning here means the caller's callback is never invoked outside PLAY.
		if( GM.State != JMF_GAMESTATE.PLAY ) return;
		
		GameObject animatedSprite = BMPool.GetItem( "GainedMissionItem2", GM.transform );
	
		string name;
		
		if( type == "Snowman" ) {
			name = "mission_virus";
		} else {
			name = "wire";
		}
		
		animatedSprite.GetComponent<tk2dSprite>().spriteName = name;
		
		animatedSprite.transform.position = bp.Owner.Position;
		
		JMFUtils.autoScale( animatedSprite );
		
		object[] param = new object[2];
		param[0] = animatedSprite.gameObject;
		param[1] = type;
		
		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
				if( callback != null ) callback();
			} 
		);
	}
	
	
	// 눈 애니메이션
	public void AnimateSnowCollectMission( BoardPanel bp, GameObject go )
	{
		if( GM.State != JMF_GAMESTATE.PLAY ) return;
		
		// Unlike the GameManager-parented items, this one is fetched as a tk2dSprite with no
		// parent.
		tk2dSprite animatedSprite = BMPool.GetItem<tk2dSprite>( "GainedMissionItem2", null );
		animatedSprite.spriteName = "mission_mushrooms";
		
		animatedSprite.transform.position = bp.Owner.Position;
		
		JMFUtils.autoScale( animatedSprite.gameObject );
		
		object[] param = new object[2];
		param[0] = animatedSprite.gameObject;
		param[1] = "Snow";
		
		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
				JMFRelay.onChangeRemainSnow( SnowPanel.TotalCount );
			} );
	}
	
	// 케이크 애니메이션
	public void AnimateCakeCollectMission( BoardPanel bp, GameObject go )
	{
		if( GM.State != JMF_GAMESTATE.PLAY ) return;
		
		tk2dSprite animatedSprite = BMPool.GetItem<tk2dSprite>( "GainedMissionItem2", null );
		animatedSprite.spriteName = "mission_cake";
		
		animatedSprite.transform.position = bp.Owner.Position;
		
		JMFUtils.autoScale( animatedSprite.gameObject );
		
		object[] param = new object[2];
		param[0] = animatedSprite.gameObject;
		param[1] = "Cake";
		
		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
				JMFRelay.onChangeRemainCake( CakePanel.TotalCount );
			} );
	}
	
	// 색상 블록 애니메이션
	public void AnimateColorMatchBlockerCollectMission( BoardPanel bp, GameObject go )
	{
		if( GM.State != JMF_GAMESTATE.PLAY ) return;
		
		GameObject animatedSprite = BMPool.GetItem( "GainedMissionItem2", GM.transform );
		// The sprite name is the panel definition's image at the panel's colour index, so that
		// index must lie within imageNames.
		animatedSprite.GetComponent<tk2dSprite>().spriteName = bp.PND.imageNames[bp.ColorIndex];
		
		animatedSprite.transform.position = bp.Owner.Position;
		
		JMFUtils.autoScale( animatedSprite.gameObject );
		
		object[] param = new object[2];
		param[0] = animatedSprite.gameObject;
		param[1] = "ColorBlock";
		
		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
				JMFRelay.onChangeRemainColorBlock( ColorBlockPanel.TotalCount );
			} );
	}
	
	// 별과일나무 애니메이션
	public void AnimateStarFruitTreeCollectMission( BoardPanel bp, GameObject go )
	{
		if( GM.State != JMF_GAMESTATE.PLAY ) return;
		
		GameObject animatedSprite = BMPool.GetItem( "GainedMissionItem2", GM.transform );
		animatedSprite.GetComponent<tk2dSprite>().spriteName = "mission_tree";
		
		animatedSprite.transform.position = bp.Owner.Position;
		
		JMFUtils.autoScale( animatedSprite.gameObject );
		
		object[] param = new object[2];
		param[0] = animatedSprite.gameObject;
		param[1] = "StarFruitTree";
		
		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
				JMFRelay.onChangeRemainStarFruitTree( StarFruitTreePanel.TotalCount );
			} );
	}
	
	// 피자 애니메이션
	public void AnimateFruitsPizzaCollectMission( BoardPanel bp, GameObject go )
	{
		if( GM.State != JMF_GAMESTATE.PLAY ) return;
		
		tk2dSprite animatedSprite = BMPool.GetItem<tk2dSprite>( "GainedMissionItem2", null );
		animatedSprite.spriteName = "mission_fruits_pizza";
		
		animatedSprite.transform.position = bp.Owner.Position;
		
		JMFUtils.autoScale( animatedSprite.gameObject );
		
		object[] param = new object[2];
		param[0] = animatedSprite.gameObject;
		param[1] = "Pizza";
		
		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
				JMFRelay.onChangeRemainPizza( FruitsPizzaPanel.TotalCount );
			} );
	}
	
	// 황금 씨앗
	public void AnimateGoldCollectMission( BoardPanel bp, GameObject go )
	{
		if( GM.State != JMF_GAMESTATE.PLAY ) return;
		
		tk2dSprite animatedSprite = BMPool.GetItem<tk2dSprite>( "GainedMissionItem2", null );
		animatedSprite.spriteName = "mission_goldseed";
		
		animatedSprite.transform.position = bp.Owner.Position;
		
		JMFUtils.autoScale( animatedSprite.gameObject );
		
		object[] param = new object[2];
		param[0] = animatedSprite.gameObject;
		param[1] = "Gold";
		
		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
				JMFRelay.onChangeRemainGold( PayDirtPanel.TotalCount );
			} );
	}

	// 요정 구출
	public void AnimateFairyRescueMission( BoardPanel bp, GameObject go )
	{
		if( GM.State != JMF_GAMESTATE.PLAY ) return;

		// 요정블럭에 가까운 루트
		Board rootBoard = FindFairyGroupRoot(GM.CurrentLevel, bp.Owner.FairyGroupNumber);
		Vector3 treePt = rootBoard.Position;
		float scale = 1.0f;
		
		// Offsets from the root cell are multiples of wid = 1.5 and the scale tracks the size
		// digit. For S2 the point moves x + 0.75, y - 2.25 at scale 2; a type matching none of
		// these stays on the root position at scale 1.
		float wid = 1.5f;
		
		if( bp.Owner.FairyType == FAIRY_TYPE.S1 ) {
			treePt.y -= wid/2;
			scale = 1.0f;
		} else if( bp.Owner.FairyType == FAIRY_TYPE.S2 ) {
			treePt.x += wid/2;
			treePt.y -= wid*1.5f;
			scale = 2.0f;
		} else if( bp.Owner.FairyType == FAIRY_TYPE.S3 ) {
			treePt.x += wid;
			treePt.y -= wid*3.0f;
			scale = 3.0f;
		} else if( bp.Owner.FairyType == FAIRY_TYPE.L1 ) {
			treePt.x += wid/2;
			scale = 1.0f;
		} else if( bp.Owner.FairyType == FAIRY_TYPE.L2 ) {
			treePt.x += wid*1.5f;
			treePt.y -= wid/2;
			scale = 2.0f;
		} else if( bp.Owner.FairyType == FAIRY_TYPE.L3 ) {
			treePt.x += wid*3.0f;
			treePt.y -= wid;
			scale = 3.0f;
		}

		// The "Fairy" item gets an explicit local scale from the fairy size and, unlike the other
		// items, no autoScale call.
		GameObject animatedSprite = BMPool.GetItem( "Fairy", null );
		animatedSprite.transform.localScale = Vector3.one * scale;
		animatedSprite.transform.position = treePt;

		object[] param = new object[2];
		param[0] = animatedSprite.gameObject;
		param[1] = "Fairy";

		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
				// Takes no count, so whoever handles it must work out the remaining fairies
				// itself.
				JMFRelay.FireOnChangeRemainFairy();
			} );
	}	
	#endregion Mission block



	#region Mission block

	// 펭귄 가져가기
	public void AnimateGainPenguin( GamePiece gp, int remainCount )
	{
		// remainCount is supplied by the caller and captured for the display event.
		if( GM.State != JMF_GAMESTATE.PLAY ) return;
		
		GameObject animatedSprite = BMPool.GetItem( "GainedMissionItem2", GM.transform );

		animatedSprite.GetComponent<tk2dSprite>().spriteName = "mission_mouse";
			
		// Placed on the piece's owning cell rather than on the piece.
		animatedSprite.transform.position = gp.Owner.Position;
		
		JMFUtils.autoScale( animatedSprite.gameObject );
		
		object[] param = new object[2];
		param[0] = animatedSprite.gameObject;
		param[1] = "Penguin";
		
		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
				JMFRelay.FireOnChangeRemainPenguinForDisplay( remainCount );
			} );
	}

	
	// 수정 가져가기
	public void AnimateGainShaded( Board bd )
	{
		if( GM.State != JMF_GAMESTATE.PLAY ) return;
		
		// The "GainedCrystal" item is fetched as a SpriteRenderer and no sprite name is set, so it
		// keeps whatever image its pooled object has.
		SpriteRenderer animatedSprite = BMPool.GetItem<SpriteRenderer>( "GainedCrystal", null );
		
		animatedSprite.transform.position = bd.Position;

		JMFUtils.autoScale( animatedSprite.gameObject );
		
		object[] param = new object[2];
		param[0] = animatedSprite.gameObject;
		param[1] = "Shaded";
		
		GM.playOverlayHandler.AnimateGainMissionItem( param,
			() => {
				JMFRelay.FireOnChangeRemainShadeForDisplay();
			} );
	}

	#endregion Mission Block

	
	
	
	
	
	
	
	
	/// <summary>
	/// Returns the first cell, scanning rows from the top index HEIGHT-1 down to 0 and each row
	/// from x = 0, whose entry in puzzleGroupNumbers equals the group number; null if none matches
	/// or puzzleTypes is null.
	/// </summary>
	private Board FindFairyGroupRoot( Data.Level level, int fairyGroupNumber )
	{
		int count = 0;
		
		for( int y = HEIGHT-1; y >= 0; y -- ) {
			// count is the flat array index in this visit order: (0,8) is 0, (8,8) is 8 and (0,7)
			// is 9.
			for( int x = 0; x < WIDTH; x ++ ) {
				// The cell is fetched before the test and only returned on a match.
				Board board = GM[x,y];
				
				if( level.puzzleTypes != null && level.puzzleGroupNumbers[count] == fairyGroupNumber ) {
					return board;
				}
				
				++ count;
			}
		}
		
		return null;
	}


}
