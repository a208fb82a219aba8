// Stands in for CyneVik.Ads.AdManager, the ad helper. No ad can be shown here.
using System;
using UnityEngine;

namespace CyneVik.Ads
{
    public class AdManager
    {
        public static readonly AdManager Instance = new AdManager();

        /// <summary>
        /// Logs the request, then reports failure to onFailed when one is given. onDone is never
        /// called, as no ad is watched.
        /// </summary>
        public void ShowRewarded(Action onDone, Action onFailed)
        {
            Debug.Log("AdManager: rewarded ad asked, none can be shown");
            if (onFailed != null)
            {
                onFailed();
            }
        }
    }
}
