/*
 * Config asset holding analytics settings: an HBI project name and sku, and an AppsFlyer dev key
 * and iOS app ID. The event factory copies HBI.sku into every event.
 */
using CalsaLio.Config;
using UnityEngine;

namespace CalsaLio.Analytics
{
    [CreateAssetMenu(fileName = "AnalyticsConfig.asset", menuName = "CalsaLio/AnalyticsConfig")]
    public class AnalyticsConfig : AbstractConfig
    {
        public HBIAnalyticsConfig HBI;
        public AFAnalyticsConfig AppsFlyer;
    }

    [System.Serializable]
    public class HBIAnalyticsConfig
    {
        public string projectName = string.Empty;
        public string sku = string.Empty;
    }

    [System.Serializable]
    public class AFAnalyticsConfig
    {
        public string devKey = string.Empty;
        public string iOSAppID = string.Empty;
    }
}
