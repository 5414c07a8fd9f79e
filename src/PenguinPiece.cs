/*
 * Each destroyed penguin counts toward the level's climber target, and the remaining count is
 * reported. The penguin's color is drawn at random from the colors the level has selected.
 */
using PriveLio.Diagnostics;
using PriveLio.ExtensionMethod;
using JMF;
using UnityEngine;

public class PenguinPiece : PieceDefinition {
    public PenguinPiece () : base () {
    }

    protected override int OnPieceDestroy (GamePiece gp, bool isByMatch) {
        JMFUtils.GM.PenguinMatchCount++;
        int remainPenguin = JMFUtils.GM.CurrentLevel.climberTargetCount - JMFUtils.GM.PenguinMatchCount;
        // The count is clamped at zero, so penguins destroyed past the target report 0 remaining.
        remainPenguin = Mathf.Max(0, remainPenguin);
        JMFRelay.FireOnChangeRemainPenguin(remainPenguin);

        if (JMFUtils.GM.CurrentLevel.isClearClimberGame) {
            MissionCollectManager.ins.AnimateGainPenguin(gp, remainPenguin);
        }

        int score = destroyScore;

        if (gp.Owner.ShadedDurability >= 0)
            gp.Owner.ShadedDurability--;

        BMSoundHelper.Play("mouse_destroy", false);
        return score;
    }

    public override int GetColorIndex () {
        bool isSelectedSomeMice = false;
        for (int i = 0; i < JMFUtils.GM.CurrentLevel.isSelectedMice.Length; ++i) {
            if (JMFUtils.GM.CurrentLevel.isSelectedMice[i])
                isSelectedSomeMice = true;
        }

        Debugger.Assert(isSelectedSomeMice, "Mouse Color Not Selected!!!");

        int randomIndex = GM.GetRandomColorIndex();
        // The color is redrawn until a selected one comes up; the assert above checks that at
        // least one is selected.
        while (!JMFUtils.GM.CurrentLevel.isSelectedMice[randomIndex]) {
            randomIndex = GM.GetRandomColorIndex();
        }
        return Mathf.Clamp(randomIndex, 0, imageNames.Length - 1);
    }
}
