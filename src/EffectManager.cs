/*
 * Plays the board's visual effects: block and panel crashes, particle players and the
 * SpecialEffect line, bomb, X and missile effects, all taken from BMPool. It also runs one
 * highlight for a pair of special pieces that can be matched together. ShowDoubleBoosterHighlight
 * picks the pair and shows specialBlocksNotiEffect. Update rechecks the pair each frame through
 * GM.IsCombinable, and TurnOffSpecialBlockHighlightEffect hides it. Awake publishes the instance
 * through EM, so EM stays unset until this component has awoken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

//효과 매니저
public class EffectManager : MonoBehaviour {
	public Color[] colors;  //블록 폭발시 입자 색 (QA로 조절 자유롭게 하려고 인스펙터 뷰로 뺌)
	public Material[] bubbleMaterials; //블록 폭발시 비눗방울 머티리얼
	public Material[] blockPieceMaterials;
	private static EffectManager ins;
	public GameManager GM;
	/// <summary>
	/// Holds either nothing or two entries, the pivot first and its partner second; Update reads
	/// indices 0 and 1 only when the list is non-empty.
	/// </summary>
	public List<Board> highLightedBlocks = new List<Board>();
	/// <summary>
	/// Set by ShowDoubleBoosterHighlight; it chooses the effect's rotation and the direction that
	/// Update passes to GM.IsCombinable.
	/// </summary>
	private bool isHorizontal = true;
	public GameObject specialBlocksNotiEffect;

	public static EffectManager EM{
		get{ return ins;}
		set { ins = value;}
	}

	void Awake(){
		ins = this;
		// Parks the effect off the board and hidden, so the activeSelf test in
		// ShowDoubleBoosterHighlight lets the first search run.
		specialBlocksNotiEffect.transform.localPosition = new Vector3(-11f,11f,-20f);
		specialBlocksNotiEffect.gameObject.SetActive(false);
	}

	public void ShowDoubleBoosterHighlight(){
		// No new search runs while a highlight is showing, so at most one pair is marked at a
		// time.
		if(!specialBlocksNotiEffect.activeSelf){
			foreach(var pivotBlock in GM.Boards){
				if(pivotBlock.PD is HorizontalPiece || pivotBlock.PD is VerticalPiece || pivotBlock.PD is BombPiece || pivotBlock.PD is SpecialFive || pivotBlock.PD is XPiece){
					List<Board> candidates = GM.GetCandidatesOfMatch(pivotBlock);
					if(candidates.Count > 0){
						foreach(var candidate in candidates){
							if(candidate.PD is HorizontalPiece || candidate.PD is VerticalPiece || candidate.PD is BombPiece || candidate.PD is SpecialFive || candidate.PD is XPiece){
								if(highLightedBlocks.Count != 0){
									highLightedBlocks.Clear();
								}
								highLightedBlocks.Add(pivotBlock);
								highLightedBlocks.Add(candidate);
								Vector3 pos = pivotBlock.LocalPosition;
								pos.z = -20f;
								specialBlocksNotiEffect.transform.localPosition = pos;
								specialBlocksNotiEffect.gameObject.SetActive(true);
								isHorizontal = true;
								// The effect is turned 90 degrees only when the partner is the
								// pivot's Top; every other partner keeps the unrotated effect and
								// the LEFT test in Update.
								if(pivotBlock.Top == candidate){
									isHorizontal = false;
								}
								if(isHorizontal){
									specialBlocksNotiEffect.gameObject.transform.rotation = Quaternion.Euler(0,0,0);
								}else{
									specialBlocksNotiEffect.gameObject.transform.rotation = Quaternion.Euler(0,0,90);
								}
								ParticleSystem[] parts = specialBlocksNotiEffect.transform.GetComponentsInChildren<ParticleSystem>();
								foreach(var p in parts){
									p.Play();
								}
								// Leaves the candidate loop after the first special partner; the
								// activeSelf check below then ends the board scan as well.
								break;
							}
						}
					}
					if(specialBlocksNotiEffect.activeSelf)
						break;
				}
			}
		}
	}

	void Update(){
		if(specialBlocksNotiEffect.activeSelf){
			if(highLightedBlocks.Count == 0)
				return;
			JMF_DIRECTION dir = JMF_DIRECTION.LEFT;
			if (!isHorizontal)
				dir = JMF_DIRECTION.DOWN;
			// Once a move leaves the pair no longer combinable, the highlight is switched off.
			if (!GM.IsCombinable (highLightedBlocks [0], highLightedBlocks [1], dir)) {
				TurnOffSpecialBlockHighlightEffect();
			}
		}
	}
	public void TurnOffSpecialBlockHighlightEffect(){
		if(!specialBlocksNotiEffect.activeSelf)
			return;
		highLightedBlocks.Clear();
		specialBlocksNotiEffect.transform.localPosition = new Vector3(-11f,11f,-100f);
		specialBlocksNotiEffect.gameObject.SetActive(false);
	}

	public void PlayBlockCrash(int _color, Vector3 _pos){
		BlockCrash bubbleCrash = BMPool.GetItem<BlockCrash>("BlockCrash", null);
		bubbleCrash.transform.position = _pos;
		// _color indexes both bubbleMaterials and colors, so it must be valid in both arrays; with
		// a null parent, _pos is in world space.
		bubbleCrash.Play(bubbleMaterials[_color], colors[_color]);
	}

	//이펙트 매니저의 자식으로 위치시키고 재생함
	public void PlayParticleEffect(string _objName, Vector3 _pos,bool isFront = false){
		ParticlePlayer part = BMPool.GetItem<ParticlePlayer>(_objName, gameObject.transform);
        if(isFront)
        {
            Vector3 newpos = _pos;
            // Lowers z by 2 and leaves x and y as given; for example, a z of 0 becomes -2.
            newpos.z -= 2;
            part.transform.localPosition = newpos;
        }
        else
        {
            part.transform.localPosition = _pos;
        }
		part.Play();
	}

	public void PlayColorPanelCrash(int _color, Vector3 _pos){
		ColorBlockCrash block = BMPool.GetItem<ColorBlockCrash>("ColorBlockCrash", gameObject.transform);
		block.transform.localPosition = _pos;
		block.Play (blockPieceMaterials [_color]);
		// This effect is handed back to the pool two seconds after it starts; the other effects
		// are not recycled here.
		StartCoroutine (Recycle (2f, block.gameObject));
	}
	//월드 포지션으로 재생함
	public void PlayParticleEffectWorldPosition(string _objName, Vector3 _pos){
		ParticlePlayer part = BMPool.GetItem<ParticlePlayer>(_objName, gameObject.transform);
		part.transform.position = _pos;
		part.Play();
	}

	public void PlayYetiAttackBall(Vector3 _pos){
		ParticlePlayer part = BMPool.GetItem<ParticlePlayer>("AttackParticle", gameObject.transform);
		part.transform.position = _pos;
		// Translate works in the object's own space, so the ball starts 0.7 units below _pos along
		// its local down axis.
		part.transform.Translate(0,-0.7f,0);
		part.Play();
	}

	//가로 이펙트 재생
	public void PlayHorizontalEffect(Vector3 _pos, int _color){
		// Each call takes its own pooled SpecialEffect with no parent, so overlapping effects do
		// not share an instance.
		SpecialEffect effect = BMPool.GetItem<SpecialEffect>("SpecialEffect", null);
		effect.ShowEffectHorizontal(_pos, _color);
	}
	//세로 이펙트 재생
	public void PlayVerticalEffect(Vector3 _pos, int _color){
		SpecialEffect effect = BMPool.GetItem<SpecialEffect>("SpecialEffect", null);
		effect.ShowEffectVertical(_pos, _color);
	}
	//폭탄 이펙트 재생
	public void PlaySquareEffect(Vector3 _pos){
		SpecialEffect effect = BMPool.GetItem<SpecialEffect>("SpecialEffect", null);
		effect.ShowEffectSquare(_pos);
	}
	//X 이펙트 재생
	public void PlayXEffect(Vector3 _pos, int _color){
		SpecialEffect effect = BMPool.GetItem<SpecialEffect>("SpecialEffect", null);
		effect.ShowEffectX(_pos, _color);
	}
	//가로,세로 이펙트 재생
	public void PlayCrossLineXEffect(Vector3 _pos, int _color){
		SpecialEffect effect = BMPool.GetItem<SpecialEffect>("SpecialEffect", null);
		effect.ShowEffectCrossLineX(_pos, _color);
	}
	//missile 이펙트 재생
	public void PlayHorizontalMissileEffect(Vector3 _pos){
		SpecialEffect effect = BMPool.GetItem<SpecialEffect>("SpecialEffect", null);
		effect.ShowEffectMissileHorizontal(_pos);
	}
	//missile 이펙트 재생
	public void PlayVeticalMissileEffect(Vector3 _pos){
		SpecialEffect effect = BMPool.GetItem<SpecialEffect>("SpecialEffect", null);
		effect.ShowEffectMissileVertical(_pos);
	}
	IEnumerator Recycle(float _time, GameObject _effect){
		yield return new WaitForSeconds (_time);
		BMPool.Abandon (_effect);
	}
}
