// Stand-in for the user-consent dialog: consent is given at once.
using System;

public static class BMConsent
{
	public static void Begin(Action onDone)
	{
		onDone();
	}
}
