// Stand-in for Flurry's Android plug-in: there is no analytics service here, so each call is
// printed.
using System;
using System.Collections.Generic;
using System.Linq;

public static class FlurryAndroid
{
    static void Print(string strCall, params object[] args)
    {
        Console.WriteLine("Flurry " + strCall + "(" + string.Join(", ", args) + ")");
    }

    static string Text(Dictionary<string, string> parameters)
    {
        return "{" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
    }

    public static void setContinueSessionMillis(long milliseconds) { Print("setContinueSessionMillis", milliseconds); }
    public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAdsAndLogging) { Print("onStartSession", apiKey, initializeAds, enableTestAdsAndLogging); }
    public static void onEndSession() { Print("onEndSession"); }
    public static void addUserCookie(string key, string value) { Print("addUserCookie", key, value); }
    public static void clearUserCookies() { Print("clearUserCookies"); }
    public static void logEvent(string eventName, bool isTimed) { Print("logEvent", eventName, isTimed); }
    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed) { Print("logEvent", eventName, Text(parameters), isTimed); }
    public static void endTimedEvent(string eventName) { Print("endTimedEvent", eventName); }
    public static void endTimedEvent(string eventName, Dictionary<string, string> parameters) { Print("endTimedEvent", eventName, Text(parameters)); }
    public static void onPageView() { Print("onPageView"); }
    public static void onError(string errorId, string message, string errorClass) { Print("onError", errorId, message, errorClass); }
    public static void setUserID(string userId) { Print("setUserID", userId); }
    public static void setAge(int age) { Print("setAge", age); }
    public static void setLogEnabled(bool enable) { Print("setLogEnabled", enable); }
}
