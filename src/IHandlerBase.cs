// Common to scene and popup handlers.
public interface IHandlerBase
{
	void DoDataExchange();
}
