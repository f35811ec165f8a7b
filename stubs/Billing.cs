// Stand-in for the billing plug-in (VoxelBusters.NativePlugins): there is no store here. A product request
// answers with the products asked for; a purchase is not paid and fails, unless a test's own call sets
// takesPayment on NPBinding.Billing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState { PURCHASED, RESTORED, FAILED }
    public enum eBillingTransactionVerificationState { SUCCESS, FAILED }

    public class BillingProduct
    {
        public string ProductIdentifier;
        public float Price;
        public string CurrencyCode;
    }

    public class BillingTransaction
    {
        public string ProductIdentifier;
        public eBillingTransactionState TransactionState;
        public eBillingTransactionVerificationState VerificationState;
    }

    public class BillingSettings
    {
        public BillingProduct[] Products;
    }

    public static class NPSettings
    {
        public static BillingSettings Billing = new BillingSettings();
    }

    public static class NPBinding
    {
        public static Billing Billing = new Billing();
    }

    public class Billing
    {
        public static event Action<BillingProduct[], string> DidFinishRequestForBillingProductsEvent;
        public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

        /// <summary>Only a test's own call sets this: no start, setting or other class does.</summary>
        public bool takesPayment;
        readonly List<string> purchased = new List<string>();

        /// <summary>
        /// This stub answers at once, with the very products passed in and no error. The plug-in
        /// itself asks the platform store and answers later through this event.
        /// </summary>
        public void RequestForBillingProducts(BillingProduct[] products)
        {
            Console.WriteLine("[billing] " + products.Length + " products requested");
            DidFinishRequestForBillingProductsEvent?.Invoke(products, null);
        }

        public bool IsProductPurchased(string productIdentifier) => purchased.Contains(productIdentifier);

        public void BuyProduct(BillingProduct product)
        {
            if (takesPayment) purchased.Add(product.ProductIdentifier);
            var transaction = new BillingTransaction
            {
                ProductIdentifier = product.ProductIdentifier,
                TransactionState = takesPayment ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED,
                VerificationState = takesPayment ? eBillingTransactionVerificationState.SUCCESS : eBillingTransactionVerificationState.FAILED
            };
            Console.WriteLine("[billing] purchase of " + product.ProductIdentifier + ": " + transaction.TransactionState);
            DidFinishProductPurchaseEvent?.Invoke(transaction);
        }

        public void RestoreCompletedTransactions()
        {
            var restored = purchased.Select(id => new BillingTransaction
            {
                ProductIdentifier = id,
                TransactionState = eBillingTransactionState.RESTORED,
                VerificationState = eBillingTransactionVerificationState.SUCCESS
            }).ToArray();
            Console.WriteLine("[billing] " + restored.Length + " purchases restored");
            DidFinishRestoringPurchasesEvent?.Invoke(restored, null);
        }
    }
}
