// Stand-in for Unity Analytics (UnityEngine.Cloud.Analytics): records every event and
// transaction it is sent, in memory, and logs it.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Cloud.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        TooManyItems,
        SizeLimitReached,
        TooManyRequests,
        InvalidData,
        UnsupportedPlatform
    }

    public static class UnityAnalytics
    {
        public class Sent
        {
            public string name;
            public string data;
        }

        static bool started;

        // What was sent, in order; a transaction is recorded under the name "transaction".
        public static List<Sent> sent = new List<Sent>();

        public static AnalyticsResult StartSDK(string appId)
        {
            started = true;
            Debug.Log("[Analytics] started " + appId);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string eventName, IDictionary<string, object> eventData)
        {
            StringBuilder text = new StringBuilder("{");
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    if (text.Length > 1)
                    {
                        text.Append(", ");
                    }
                    text.Append(pair.Key).Append('=').Append(pair.Value == null ? "null" : pair.Value.ToString());
                }
            }
            text.Append('}');
            return Record(eventName, text.ToString());
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            // The signature is ignored here and nothing leaves the program, unlike Unity
            // Analytics, which sends the transaction with its receipt data to its service.
            return Record("transaction", productId + " " + amount + " " + currency + " receipt=" + receiptPurchaseData);
        }

        static AnalyticsResult Record(string name, string data)
        {
            if (!started)
            {
                Debug.Log("[Analytics] not started, dropped " + name + " " + data);
                return AnalyticsResult.NotInitialized;
            }
            Sent s = new Sent();
            s.name = name;
            s.data = data;
            sent.Add(s);
            Debug.Log("[Analytics] " + name + " " + data);
            return AnalyticsResult.Ok;
        }
    }
}
