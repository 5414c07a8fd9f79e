/*
 * Defines a board panel that reports itself solid and splash-hittable, and answers false to every
 * falling, filling, matching, stealing, switching and destruction check.
 */
using UnityEngine;

public class Boss1Panel : PanelDefinition
{
	#region implemented abstract members of PanelDefinition
	public override bool IsSolid (BoardPanel bp)
	{
		return true;
	}
	public override bool IsFallable (BoardPanel bp)
	{
		return false;
	}
	public override bool IsFillable (BoardPanel bp)
	{
		return false;
	}
	public override bool IsMatchable (BoardPanel bp)
	{
		return false;
	}
	public override bool IsStealable (BoardPanel bp)
	{
		return false;
	}
	public override bool IsSwitchable (BoardPanel bp)
	{
		return false;
	}
	public override bool IsDestroyable (BoardPanel bp)
	{
		return false;
	}
	/// <summary>
	/// Returns true whatever panel is passed, so splash hits are the only one of these interactions
	/// this definition allows.
	/// </summary>
	public override bool IsSplashHitable (BoardPanel bp)
	{
		return true;
	}
	public override bool IsDestroyablePiece (BoardPanel bp)
	{
		return false;
	}
	#endregion

}
