// A popup handler that PriveLio.Scene opens and closes.
public interface IPopupWnd : IHandlerBase
{
	void OnEnterPopup(object param);
	void OnLeavePopup();
}
