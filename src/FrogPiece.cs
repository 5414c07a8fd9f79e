/*
 * Defines the frog piece: it is created fully transparent, and clicking it on a stable board while
 * it is ready to jump toggles it as the game's readied frog.
 */
using UnityEngine;

public class FrogPiece : PieceDefinition
{
	protected override void OnPieceClick(GamePiece gp)
	{
        if (!GM.IsStable)
            return; 

		Frog _frog = gp.GO.GetComponent<Frog>();
		if (!_frog.IsReadyToJump)
			return;

		if (GM.ReadiedFrog == null)
		{
			GM.ReadiedFrog = gp.Owner;
		}
		else
		{
			GM.ReadiedFrog = null;
		}
	}

	protected override void OnHit(GamePiece gp)
	{
		BMSoundHelper.Play("bird_hit");
	}

	protected override void OnPieceCreate(GamePiece gp)
	{
		gp.GO.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0); 
	}
}
