// Stand-in for the service context that hands out the ad manager.
public static class Context
{
	public static readonly AdManager AdManager = new AdManager();
}
