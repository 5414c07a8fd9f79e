/*
 * Detonates one cake or pizza group per pass and then waits for it to finish. Next scans the
 * boards for the first explodable cake or pizza and gathers it with its partner boards.
 * PerformPower destroys that group and hits the boards around it in widening rings. Each destroy
 * or hit raises explodeCount and its callback lowers it, so Next keeps returning itself until
 * every callback has run. After that it hands over to GM.dropPump. If nothing exploded, Next goes
 * to GM.timebombPump when GM.PlayMoved was set, otherwise to GetNextPhaseOfEnd().
 */
using UnityEngine;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using BMCommon;

public class CakePump : GamePump
{
	/// <summary>
	/// Number of destroy and hit callbacks that are still pending.
	/// </summary>
	int explodeCount = 0;
	List<Board> cakes = new List<Board>();

	/// <summary>
	/// Set when a detonation starts, so that the first call after all callbacks finish goes to
	/// GM.dropPump once.
	/// </summary>
	bool exploded = false;
	
	public CakePump ()
	{
	}

	public override PUMP_STATE State { get { return PUMP_STATE.CAKE; } }

	public override GamePump Next ()
	{
		if (explodeCount > 0)
			return this;

		if (exploded) {
			exploded = false;
			return GM.dropPump;
		}
			
		cakes.Clear ();

		foreach (Board bd in GM.Boards)
        {
			// Only the first explodable board found is used, because each branch breaks out of the
			// loop; any other groups wait for a later pass.
			if (bd.PND is CakePanelA && (bd.PND as CakePanelA).IsExplodable (bd.Panel))
            {

				List<Board> otherCakes = (bd.PND as CakePanel).GetOtherCakes (bd.Panel);
				cakes.Add (bd);
				for (int i=0; i<otherCakes.Count; ++i)
					cakes.Add (otherCakes [i]);

				exploded = true;
				break;

            }

            // 추가된 피자판 패널 분리 이후 폭탄 처리.
            if(bd.PND is FruitsPizzaPanelA && (bd.PND as FruitsPizzaPanelA).IsExplodable(bd.Panel))
            {
                

                var g = (bd.PND as FruitsPizzaPanel).GetOtherPizzas(bd.Panel);                
                cakes.Add(bd);
                for(var i = 0; i < g.Count; ++i)
                    cakes.Add(g[i]);

                exploded = true;
                break;
            }
		}

		if (exploded)
        {
			PerformPower ();
			return this;
		}

		// PlayMoved is consumed here, so GM.timebombPump is reached at most once per move.
		if (GM.PlayMoved) {
			GM.PlayMoved = false;
			return GM.timebombPump;
		}

		return GetNextPhaseOfEnd();
	}

	public override void ResetPump ()
	{
		explodeCount = 0;
		exploded = false;
		cakes.Clear ();
	}
		
	void PerformPower ()
    {
		List<Board> scanedBoards = new List<Board> ();
		scanedBoards.AddRange (cakes);

		for (int i = 0; i < cakes.Count; i++)
        {
			++explodeCount;
			cakes [i].Panel.Destroy (false, true, -1, (bool success) => 
			{
				--explodeCount;
			});
		}

		// Rings go from distance 1 up to BLOCK_COUNT-1, and each hit is delayed by 0.05*d, so a
		// board at d=3 is hit after 0.15s. Boards already listed in scanedBoards are skipped, so a
		// board near several cakes is hit only once and at its smallest distance. Cake and pizza
		// boards are never hit.
		for (int d = 1; d < Block.BLOCK_COUNT; d++)
        {
			for (int k = 0; k < cakes.Count; k++)
            {
				List<Board> nearBoardList = new List<Board> ();
				List<Board> nearBoards = cakes [k].GetBoardsFromDistance (d);

				for (int i = 0; i < nearBoards.Count; i++)
                {
					if (scanedBoards.Contains (nearBoards [i]))
						continue;

					if (nearBoards[i].PND is CakePanel)
						continue;

					if (nearBoards[i].PND is FruitsPizzaPanel)
						continue;

					nearBoardList.Add (nearBoards[i]);
				}

				for (int i = 0; i < nearBoardList.Count; i++) {
					++explodeCount;
					nearBoardList [i].Hit (0.05f * d, delegate
					{
						--explodeCount;
					});
				}

				// All boards at this distance are added, including the skipped cake and pizza
				// boards, so no later ring or cake revisits them.
				scanedBoards.AddRange (nearBoards);
			}
		}
	}
}
