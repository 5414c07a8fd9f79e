/*
 * Implements the scene hooks as empty methods; its start click only writes a log message.
 */
using UnityEngine;

public class MenuSceneHandler : MonoBehaviour, IGameScene, IHandlerBase
{

    #region IGameScene implementation
    public void DoDataExchange(){}
    public void OnEnterScene ( object param ){}
    public void OnLeaveScene (){}
	#endregion
	
	public void OnClickStart()
	{
		Debug.Log("Start!!!");
	}
}
