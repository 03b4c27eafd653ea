/*
 * Starts a store purchase of the extra-life product and, as the store's listener, handles the
 * outcome: a matching product saves the ExtraLifeBought flag and shows the success panel, while a
 * failure is only logged.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys the extra life from the store.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public string extraLifeProductId = "extra_life";

    public void BuyExtraLife()
    {
        UnityPurchasing.InitiatePurchase(this, extraLifeProductId);
    }

    public void ProcessPurchase(string productId)
    {
        // Any other product id is ignored.
        if (productId == extraLifeProductId)
        {
            PlayerPrefs.SetInt("ExtraLifeBought", 1);
            // Saving now keeps the flag even if the app quits before the next save.
            PlayerPrefs.Save();
            // Shown until the menu comes back (UIController.ResetUI).
            GameObject.Find("_GameController").GetComponent<UIController>().purchSucc.SetActive(true);
        }
    }

    public void OnPurchaseFailed(string productId, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + productId + " failed: " + reason);
    }
}
