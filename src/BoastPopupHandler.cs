/*
 * Implements the popup window callbacks with empty bodies, so entering, leaving or exchanging data
 * on this popup runs no code of its own.
 */
using UnityEngine;
using Holoville.HOTween;
using BM420.UI;
using PriveLio.Analytics;
using PriveLio.StoreKit;
using PriveLio.Extension;
using PriveLio.Diagnostics;
using PriveLio.TimeKit;
using PriveLio.RefactorItems;


public class BoastPopupHandler : MonoBehaviour, IPopupWnd
{
    public void OnEnterPopup(object param)
    {

    }

    public void OnLeavePopup()
    {

    }

    public void DoDataExchange()
    {

    }
}
