// Stand-in for the app store's billing: no purchase is ever paid, so each one answers unpaid.
using System;

public static class Store
{
	public static void Purchase(string productId, Action<bool> onResult)
	{
		Console.Error.WriteLine("Store.Purchase " + productId + ": unpaid");
		onResult(false);
	}
}
