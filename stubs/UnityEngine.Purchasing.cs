// Stand-in for Unity's purchasing service (UnityEngine.Purchasing): no store can be reached, so
// every purchase fails as unpaid. Only the tests (internal access) can make it pay.
namespace UnityEngine.Purchasing
{
	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IStoreListener
	{
		void ProcessPurchase(string productId);
		void OnPurchaseFailed(string productId, PurchaseFailureReason reason);
	}

	public static class UnityPurchasing
	{
		internal static bool pays;

		public static void InitiatePurchase(IStoreListener listener, string productId)
		{
			Engine.Log("Purchase " + productId + (pays ? ": paid" : ": unpaid"));
			if (pays)
				listener.ProcessPurchase(productId);
			else
				listener.OnPurchaseFailed(productId, PurchaseFailureReason.PaymentDeclined);
		}
	}
}
