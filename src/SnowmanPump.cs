/*
 * Grows snowmen by one board per call, unless a snowman was destroyed since the last reset; in
 * that case it only resets the counter. The candidate boards are the four neighbours of every
 * snowman and factory board that are BasicPanel boards holding a NormalPiece. One candidate is
 * picked at random, its piece is removed, and it becomes a SnowmanPanel. Control always goes on to
 * GM.conveyorPump.
 */
using PriveLio.Diagnostics;
using System.Collections.Generic;
using BMCommon;
using UnityEngine;

public class SnowmanPump : GamePump
{
	public SnowmanPump ()
	{
	}

	public override PUMP_STATE State { get { return PUMP_STATE.SNOWMAN; } }

	public override GamePump Next ()
	{
		// A snowman lost since the last reset skips growth for this pass.
		if (SnowmanPanel.DestroyedCount > 0)
        {            
			SnowmanPanel.ResetDestroyedCount ();
			return GM.conveyorPump;
		}

		List<Board> snowmen = GM.GetBoards<SnowmanPanel> ();
        // 펭귄 스포너 번식 처리
        List<Board> factories = GM.GetBoards<FactoryPanel>();
        // Maps each candidate board to the durability its new snowman gets. The first source to
        // claim a board wins.
        Dictionary<Board, int> dicBoards = new Dictionary<Board, int> ();

        // 눈사람은 Destroy 되어서 배열을 뒤져야 하는데, 펭귄 스포너는 눈사람의 pnd를 쓰고 있어서 따로 처리.
        for (int i = 0; i < snowmen.Count; i++)
        {
            List<Board> result = GetProliferatableBoards (snowmen [i]);

            for (int j = 0; j < result.Count; j++)
            {
                if (dicBoards.ContainsKey (result [j]))
                    continue;

                // Snowmen are processed first, so a board next to both a snowman and a factory
                // takes the snowman's durability.
                dicBoards.Add (result [j], snowmen [i].Panel.Durability);
            }
        }

        for(var i = 0; i < factories.Count; ++i)
        {
            var temp = GetProliferatableBoards(factories[i]);

            for(var j = 0; j < temp.Count; ++j)
            {
                if(dicBoards.ContainsKey(temp[j]))
                    continue;

                // A board reached only from a factory gets durability 0.
                dicBoards.Add(temp[j], 0);
            }
        }

        if (dicBoards.Keys.Count > 0)
        {
            Board[] boards = new List<Board>((IEnumerable<Board>)dicBoards.Keys).ToArray();
            int index = BMTool.Rand (0, boards.Length);

            boards[index].RemovePiece ();
            boards [index].ResetPanel (GM.GetPanelType<SnowmanPanel> (), dicBoards [boards [index]]);
            BMSoundHelper.Play ("mold_increase", false);
        }
        
		// The counter is reset after growth as well, so a destroyed count only affects the next
		// call.
		SnowmanPanel.ResetDestroyedCount ();
        return GM.conveyorPump;        
	}
    /// <summary>
    /// 번식할수 있는 Board를 반환.
    /// </summary>
    List<Board> GetProliferatableBoards (Board bd)
	{
        Debugger.Assert(bd != null, "GameManager.GetProliferatableBoards : Board is null.");
        // The neighbours are checked in the order Top, Bottom, Left, Right. Any null neighbour is
        // dropped by IsProliferatableBoard.
        Debugger.Assert(bd.PND is SnowmanPanel || bd.PND is FactoryPanel, "GameManager.GetProliferatableBoards : Board is not Snowman.");

        List<Board> result = new List<Board> ();

        if (IsProliferatableBoard (bd.Top))
            result.Add (bd.Top);

        if (IsProliferatableBoard (bd.Bottom))
            result.Add (bd.Bottom);

        if (IsProliferatableBoard (bd.Left))
            result.Add (bd.Left);

        if (IsProliferatableBoard (bd.Right))
            result.Add (bd.Right);

        return result;
	}

	bool IsProliferatableBoard(Board bd)
    {
		if (bd == null)
			return false;

		if (!(bd.PND is BasicPanel))
			return false;

		if (!(bd.PD is NormalPiece))
			return false;

		return true;
	}
}
