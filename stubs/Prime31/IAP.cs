// Stand-in for the Prime31 in-app-billing plug-in: a store with no products for sale. It answers a
// product for each requested id, but every purchase answers unpaid (didSucceed false with an error
// text) and a restore restores nothing, so no purchase or unlock can be obtained through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Prime31
{
    public static class IAP
    {
        private const string NoStoreError = "billing unavailable: this build has no store";

        // Test switch only: when true, both purchase calls answer paid. It exists so that the test
        // project (Game.Tests, allowed in by InternalsVisibleTo) can exercise the paid branch of the
        // game's purchase callbacks. Nothing outside the tests may set it; the game and the example
        // must never touch it, so the purchase check stays in force.
        internal static bool answerPaid = false;

        public static void init(string androidPublicKey)
        {
            Debug.Log("IAP.init: no store in this build");
        }

        public static void requestProductData(string[] productIdentifiers, Action<List<IAPProduct>> completionHandler)
        {
            List<IAPProduct> products = new List<IAPProduct>();
            if (productIdentifiers != null)
            {
                foreach (string id in productIdentifiers)
                {
                    products.Add(new IAPProduct(id));
                }
            }
            if (completionHandler != null)
            {
                completionHandler(products);
            }
        }

        public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
        {
            Answer("purchaseConsumableProduct", productId, completionHandler);
        }

        public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
        {
            Answer("purchaseNonconsumableProduct", productId, completionHandler);
        }

        // A store with no purchases has nothing to restore: the callback, which is called once per
        // restored product, is never called.
        public static void restoreCompletedTransactions(Action<string> completionHandler)
        {
            Debug.Log("IAP.restoreCompletedTransactions: nothing to restore");
        }

        private static void Answer(string call, string productId, Action<bool, string> completionHandler)
        {
            bool paid = answerPaid;
            string error = paid ? null : NoStoreError;
            Debug.Log("IAP." + call + "(" + productId + "): " + (paid ? "paid (test switch)" : error));
            if (completionHandler != null)
            {
                completionHandler(paid, error);
            }
        }
    }

    public class IAPProduct
    {
        public string productId;
        public string title;
        public string price;
        public string description;

        public IAPProduct(string productId)
        {
            this.productId = productId;
            title = productId;
            price = string.Empty;
            description = "not for sale: this build has no store";
        }

        public override string ToString()
        {
            return "<IAPProduct> productId: " + productId + ", title: " + title + ", price: " + price
                + ", description: " + description;
        }
    }

    public static class Utils
    {
        // Logs a readable dump of obj: a list or other collection one element a line, anything else
        // by its ToString.
        public static void logObject(object obj)
        {
            if (obj == null)
            {
                Debug.Log("null");
                return;
            }
            IEnumerable items = obj as IEnumerable;
            if (items == null || obj is string)
            {
                Debug.Log(obj.ToString());
                return;
            }
            StringBuilder text = new StringBuilder();
            int count = 0;
            foreach (object item in items)
            {
                if (count > 0)
                {
                    text.Append('\n');
                }
                text.Append(item == null ? "null" : item.ToString());
                count++;
            }
            Debug.Log(count == 0 ? "(empty " + obj.GetType().Name + ")" : text.ToString());
        }
    }
}
