// An overlay handler that PriveLio.Scene shows over a scene.
public interface IUIOverlay
{
	void OnEnterUIOveray(object param);
	void OnLeaveUIOveray();
}
