// Stand-in for the Chartboost plug-in (ChartboostSDK): a blank More Apps page, cached and shown until HostControls.Close. Shows no ad.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation GameOver = new CBLocation("Game Over");

        readonly string location;

        CBLocation(string location) { this.location = location; }
        public override string ToString() { return location; }
    }

    public enum CBImpressionError
    {
        Internal,
        NoAdFound
    }

    public static class Chartboost
    {
        public static event Action<CBLocation> didCacheMoreApps;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
        public static event Action<CBLocation> didCloseMoreApps;
        public static event Action<CBLocation> didDisplayMoreApps;
        public static event Func<CBLocation, bool> shouldDisplayMoreApps;

        static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

        public static bool hasMoreApps(CBLocation location) { return cached.Contains(location); }

        /// <summary>The blank page is cached on the next frame.</summary>
        public static void cacheMoreApps(CBLocation location)
        {
            Debug.Log("[Chartboost] caching More Apps: " + location);
            Player.Later(() =>
            {
                cached.Add(location);
                didCacheMoreApps?.Invoke(location);
            });
        }

        /// <summary>Shows the cached page (used up by showing) unless a shouldDisplayMoreApps handler says no.</summary>
        public static void showMoreApps(CBLocation location)
        {
            if (!cached.Contains(location))
            {
                Debug.Log("[Chartboost] no More Apps cached: " + location);
                didFailToLoadMoreApps?.Invoke(location, CBImpressionError.NoAdFound);
                return;
            }
            if (shouldDisplayMoreApps != null && shouldDisplayMoreApps.GetInvocationList().Any(ask => !((Func<CBLocation, bool>)ask)(location)))
            {
                Debug.Log("[Chartboost] More Apps not shown: " + location);
                return;
            }
            cached.Remove(location);
            Debug.Log("[Chartboost] More Apps shown: " + location);
            HostControls.Open(() =>
            {
                Debug.Log("[Chartboost] More Apps closed: " + location);
                didCloseMoreApps?.Invoke(location);
            });
            didDisplayMoreApps?.Invoke(location);
        }
    }
}
