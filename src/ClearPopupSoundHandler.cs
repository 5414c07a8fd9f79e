/*
 * Passes a sound name to the game's sound helper to play it.
 */
using UnityEngine;
using PriveLio;

public class ClearPopupSoundHandler : MonoBehaviour {
    public void PlaySound(string _n)
    {
        BMSoundHelper.Play(_n,false);
    }
}
