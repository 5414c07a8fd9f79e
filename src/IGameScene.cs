// A scene handler that PriveLio.Scene enters and leaves.
public interface IGameScene : IHandlerBase
{
	void OnEnterScene(object param);
	void OnLeaveScene();
}
