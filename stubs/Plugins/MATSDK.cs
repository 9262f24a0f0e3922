// Stand-in for the MAT (Mobile App Tracking) install-tracking plug-in: records every measured
// session and event (name, revenue) in memory and logs it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MATSDK
{
    public class MATItem
    {
        public string name;
        public int quantity;
        public double revenue;

        public MATItem(string name)
        {
            this.name = name;
        }
    }

    public class MATEvent
    {
        public string name;
        public MATItem[] eventItems;
        public double revenue;
        public string currencyCode;

        public MATEvent(string name)
        {
            this.name = name;
        }
    }

    public static class MATBinding
    {
        // Every measured event in order; a session is recorded as an event named "session".
        public static List<MATEvent> measured = new List<MATEvent>();

        /// <summary>
        /// Only logs the advertiser id: conversionKey is ignored and nothing is sent, where the
        /// real SDK starts tracking with both.
        /// </summary>
        public static void Init(string advertiserId, string conversionKey)
        {
            Debug.Log("[MAT] init advertiser " + advertiserId);
        }

        public static void SetPackageName(string packageName)
        {
            Debug.Log("[MAT] package " + packageName);
        }

        public static void SetDelegate(bool enable)
        {
            Debug.Log("[MAT] delegate " + enable);
        }

        public static void SetFacebookEventLogging(bool enable, bool limit)
        {
            Debug.Log("[MAT] facebook event logging " + enable + ", limited " + limit);
        }

        /// <summary>
        /// Returns at once and never finds a deferred deep link.
        /// </summary>
        public static void CheckForDeferredDeeplinkWithTimeout(int timeoutMs)
        {
            Debug.Log("[MAT] no deferred deeplink (waited up to " + timeoutMs + " ms)");
        }

        public static void MeasureSession()
        {
            measured.Add(new MATEvent("session"));
            Debug.Log("[MAT] measured session");
        }

        public static void MeasureEvent(string eventName)
        {
            MeasureEvent(new MATEvent(eventName));
        }

        public static void MeasureEvent(MATEvent matEvent)
        {
            measured.Add(matEvent);
            Debug.Log("[MAT] measured " + matEvent.name + (matEvent.revenue != 0 ? " revenue " + matEvent.revenue + " " + matEvent.currencyCode : ""));
        }
    }
}
