/*
 * Tracks whether a fixed probe URL answers, checking synchronously when constructed and afterwards
 * at most once every 300 seconds, but only when the owner calls DoUpdate. Each probe blocks the
 * calling thread until the HTTP request finishes or fails. The outcome is exposed read-only
 * through IsNetworkAvailableNow.
 */
using System;
using System.Net;
using System.IO;

/************************************************ 
 * CsAdsNetCheck 
 * 
 ***********************************************/ 
public class CsAdsNetCheck 
{ 
    //-------------------- 
    private const float  
        C_UpdateCheckInterval = 300.0f;  // 每 300秒檢查一次網路狀態 

    /// <summary>
    /// Probe target; any successful read from it counts as the network being up.
    /// </summary>
    private const string  
        C_MyCheckNetUrl = "http://netcheck.example/"; 

    //-------------------- 
    private DateTime 
        m_dtLastCheckNetTime = DateTime.Now; 

    private bool 
        m_bIsNetworkAvailableNow = false; 

    //-------------------- 
    public CsAdsNetCheck() 
    { 
        // The first probe runs before the timer is set, so the first recheck is due 300 seconds
        // after construction.
        DoCheckNetAvailable(); 
        RefreshCheckTime(); 
    } 

    //-------------------- 
    private DateTime 
        LastCheckNetTime 
    { 
        get 
        { 
            return m_dtLastCheckNetTime; 
        } 
        set 
        { 
            m_dtLastCheckNetTime = value; 
        } 
    } 

    //-------------------- 
    public bool 
        IsNetworkAvailableNow 
    { 
        get 
        { 
            return m_bIsNetworkAvailableNow; 
        } 
        private set 
        { 
            m_bIsNetworkAvailableNow = value; 
        } 
    } 

    //-------------------- 
    private static string GetHtmlFromUrl(string strSrcUrl) 
    { 
        string strRel = string.Empty; 

        HttpWebRequest tReq = (HttpWebRequest)WebRequest.Create(strSrcUrl); 
        try 
        { 
            using (HttpWebResponse tRes = (HttpWebResponse)tReq.GetResponse()) 
            { 
                // Status codes 200 through 298 count as reachable; any other status leaves the
                // result empty.
                bool blCanGetWeb = (int)tRes.StatusCode < 299 && (int)tRes.StatusCode >= 200; 
                if (blCanGetWeb) 
                { 
                    using (StreamReader tRd = new StreamReader(tRes.GetResponseStream())) 
                    { 
                        // All 30 buffer slots are appended, including unfilled '\0' characters, so
                        // any 2xx response gives a non-empty string even with an empty body.
                        Char[] pReadBuff = new Char[30]; 
                        tRd.Read(pReadBuff, 0, pReadBuff.Length); 
                        foreach (Char cBuff in pReadBuff) 
                        { 
                            strRel = strRel + cBuff; 
                        } 
                    } 
                } 
            } 
        } 
        catch 
        { 
            // Any exception, including a non-2xx status that GetResponse throws on, returns an
            // empty string, which reads as no network.
            return string.Empty; 
        } 
        return strRel; 
    } 

    //-------------------- 
    private void DoCheckNetAvailable() 
    { 
        string strHtml = GetHtmlFromUrl(C_MyCheckNetUrl); 
        if (string.IsNullOrEmpty(strHtml)) 
        { 
            IsNetworkAvailableNow = false; 
        } 
        else 
        { 
            IsNetworkAvailableNow = true; 
        } 
    } 

    //-------------------- 
    private void RefreshCheckTime() 
    { 
        // Despite its name, LastCheckNetTime holds the next due time, now plus 300 seconds.
        LastCheckNetTime = DateTime.Now.AddSeconds(C_UpdateCheckInterval); 
    } 

    //-------------------- 
    public void DoUpdate() 
    { 
        // Example: constructed at 12:00:00, calls before 12:05:00 return here; the first call at
        // or after it re-arms the timer and probes again.
        if (DateTime.Now < LastCheckNetTime) 
        { 
            return; 
        } 
        RefreshCheckTime(); 
        DoCheckNetAvailable(); 
    } 
} 
