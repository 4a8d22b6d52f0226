/*
 * Static wrapper that forwards analytics calls to FlurryAndroid. DoFlurryStart stores the API key
 * and opens a session; most forwarding methods return silently while no key is stored, so their
 * calls made before DoFlurryStart are dropped. setContinueSessionMillis, the cookie methods and
 * both endTimedEvent overloads forward without checking the key.
 */
using System.Collections.Generic;
using UnityEngine;

/******************************************************* 
 * CsAdsPluginsFlurry 
 * 
 * 
 *******************************************************/ 
public class CsAdsPluginsFlurry 
{ private static string m_strAppCode = string.Empty; 
    /// <summary>
    /// Shared by all callers; an empty value means no session has been started.
    /// </summary>
    private static string FlurryAPIKEY 
    { 
        get 
        { 
            return m_strAppCode; 
        } 
        set 
        { 
            m_strAppCode = value;
        } 
    } 

    public static void DoFlurryStart(string strAPI_KEY) 
    { 
        // A null or empty key is ignored, leaving any earlier key and session untouched.
        if (string.IsNullOrEmpty(strAPI_KEY)) 
        { 
            return; 
        } 
        FlurryAPIKEY = strAPI_KEY; 

        // Starts the session with ad initialisation and test ads/logging both turned off.
        onStartSession(FlurryAPIKEY, false, false); 
    } 

    //============================ Flurry Function ============================ 
    public static void setContinueSessionMillis(long milliseconds) 
    { 
        // Forwards without the key check, so it may be called before DoFlurryStart.
        FlurryAndroid.setContinueSessionMillis(milliseconds); 
    } 

    private static void onStartSession(string apiKey, bool initializeAds, bool enableTestAdsAndLogging) 
    { 
        // The key is already guaranteed by DoFlurryStart, but this guard also covers any other
        // caller.
        if (string.IsNullOrEmpty(FlurryAPIKEY)) 
        { 
            return; 
        } 
        FlurryAndroid.onStartSession(apiKey, initializeAds, enableTestAdsAndLogging); 
    } 

    public static void onEndSession() 
    { 
        if (string.IsNullOrEmpty(FlurryAPIKEY)) 
        { 
            return; 
        } 
        // The stored key is not cleared after ending the session, so later guarded calls still
        // forward.
        FlurryAndroid.onEndSession(); 
    } 

    public static void addUserCookie(string key, string value) 
    { 
        FlurryAndroid.addUserCookie(key, value); 
    } 

    public static void clearUserCookies() 
    { 
        FlurryAndroid.clearUserCookies(); 
    } 

    public static void logEvent(string eventName) 
    { 
        if (string.IsNullOrEmpty(FlurryAPIKEY)) 
        { 
            return; 
        } 
        // Defaults to an untimed event through the two-argument overload.
        logEvent(eventName, false); 
    } 

    public static void logEvent(string eventName, bool isTimed) 
    { 
        if (string.IsNullOrEmpty(FlurryAPIKEY)) 
        { 
            return; 
        } 
        FlurryAndroid.logEvent(eventName, isTimed); 
    } 

    public static void logEvent(string eventName, Dictionary<string, string> parameters) 
    { 
        if (string.IsNullOrEmpty(FlurryAPIKEY)) 
        { 
            return; 
        } 
        // Defaults to an untimed event through the three-argument overload.
        logEvent(eventName, parameters, false); 
    } 

    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed) 
    { 
        if (string.IsNullOrEmpty(FlurryAPIKEY)) 
        { 
            return; 
        } 
        FlurryAndroid.logEvent(eventName, parameters, isTimed); 
    } 

    public static void endTimedEvent(string eventName) 
    { 
        // Forwards without the key check, unlike logEvent.
        FlurryAndroid.endTimedEvent(eventName); 
    } 

    public static void endTimedEvent(string eventName, Dictionary<string, string> parameters) 
    { 
        FlurryAndroid.endTimedEvent(eventName, parameters); 
    } 

    public static void onPageView() 
    { 
        if (string.IsNullOrEmpty(FlurryAPIKEY)) 
        { 
            return; 
        } 
        FlurryAndroid.onPageView(); 
    } 

    public static void onError(string errorId, string message, string errorClass) 
    { 
        if (string.IsNullOrEmpty(FlurryAPIKEY)) 
        { 
            return; 
        } 
        // Forwarded only after a key is stored; earlier errors are dropped.
        FlurryAndroid.onError(errorId, message, errorClass); 
    } 

    public static void setUserID(string userId) 
    { 
        if (string.IsNullOrEmpty(FlurryAPIKEY)) 
        { 
            return; 
        } 
        FlurryAndroid.setUserID(userId); 
    } 

    public static void setAge(int age) 
    { 
        if (string.IsNullOrEmpty(FlurryAPIKEY)) 
        { 
            return; 
        } 
        // Forwarded as given; no range check is made on the age here.
        FlurryAndroid.setAge(age); 
    } 

    public static void setLogEnabled(bool enable) 
    { 
        if (string.IsNullOrEmpty(FlurryAPIKEY)) 
        { 
            return; 
        } 
        FlurryAndroid.setLogEnabled(enable); 
    } 
} 
