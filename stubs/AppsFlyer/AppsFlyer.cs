// Stand-in for the AppsFlyer Unity plugin (global class AppsFlyer): accepts the setup and events and sends nothing.
using System.Collections.Generic;

public class AppsFlyer {
    public static void setCustomerUserID(string id) { }
    public static void setIsDebug(bool shouldEnable) { }
    public static void setAppID(string appId) { }
    public static void init(string devKey) { }
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) { }
}
