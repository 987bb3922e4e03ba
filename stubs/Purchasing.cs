// Stand-in for the engine's in-app purchasing (UnityEngine.Purchasing): the store's buy button (IAPButton), which
// buys its product when the Button on its object is clicked, and a store that answers every purchase unpaid
// (onPurchaseFailed) unless a test sets StandInStore.Paid.
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(string id) { productId = id; }
        internal readonly string productId;
    }

    public enum PurchaseFailureReason { UserCancelled }

    // Stand-in extension: the store that answers purchases.
    public static class StandInStore
    {
        // False by default: purchases fail as unpaid. Only a test sets it.
        public static bool Paid;

        internal static void Purchase(IAPButton button)
        {
            var product = new Product(button.productId);
            if (Paid) button.onPurchaseComplete.Invoke(product);
            else button.onPurchaseFailed.Invoke(product, PurchaseFailureReason.UserCancelled);
        }
    }

    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        void Awake()
        {
            Button button = GetComponent<Button>();
            if (button != null) button.onClick.AddListener(() => StandInStore.Purchase(this));
        }
    }
}
