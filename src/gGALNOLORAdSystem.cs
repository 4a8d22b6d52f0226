/*
 * Static entry point the game calls to run the ad plugin. The first access through Initialize or
 * GALNOLORAdsPluginMgr finds or creates the ad camera and a persistent manager object with
 * CsGalnolorTeamAdsPlugin. Later calls forward the bundle ID, show and hide requests, and
 * placement to that component. OnClickAdPic opens the current sprite's link at most once per
 * cooldown and logs the click. LogAdError is the error sink shared by the plugin's classes.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using System.Reflection;


public static class gGALNOLORAdSystem
{
    static bool mbDebugMode = true;

    public static DateTime gNextCanOpenUrlTime = DateTime.Now;
    /// <summary>
    /// The click cooldown is in seconds: after an accepted click, further clicks are ignored for 3
    /// s.
    /// </summary>
    const float C_CanClickInterval = 3f;

    /// <summary>
    /// 這個是是否以開發模式判斷
    /// </summary>
    public static bool InDebugMode { get { return false; } }

    /// <summary>
    /// Mono.Cecil.dll在1.5.2f1上沒辦法用。(msg內通常有空格會造成log解讀錯誤)
    /// 使用反射來得知呼叫Name。
    /// </summary>
    static string TryGetMethodName(int iCallIdx)
    {
        try
        {
            // Frame 0 is this method and frame 1 is LogAdError, so index 2 gives the caller of
            // LogAdError.
            StackTrace st = new StackTrace();
            StackFrame sf = st.GetFrame(iCallIdx);

            MethodBase method = sf.GetMethod();
            if (null == method)
            {
                return string.Empty;
            }
            if (method.Name.IndexOf("Can't Get MethodBase") >= 0)
            {
                return string.Empty;
            }

            return method.Name;
        }
        catch
        {
            return "(Can't Get MethodBase)";
        }
    }

    public static void LogAdError(string strOfficialMsg, Exception _eDebugMsg)
    {
        // Because InDebugMode returns false, a non-null exception logs the name of the method that
        // called LogAdError followed by the stack trace. A null exception logs the message
        // instead.
        if (InDebugMode)
        {
            UnityEngine.Debug.LogError("AdSystemErr: " + strOfficialMsg);
        }
        else
        {
            if (null != _eDebugMsg)
            {
                UnityEngine.Debug.LogError(TryGetMethodName(2) + "Error! " + _eDebugMsg.StackTrace);
            }
            else
            {
                UnityEngine.Debug.LogError("AdSystemErr: " + strOfficialMsg);
            }
        }
    }

    /// <summary>
    /// 給 Ads廣告 按下page翻頁
    /// </summary>
    public static void OnClickAdPic()
    {
        try
        {
            // The getter creates the manager if it is missing, so a click can create the plugin.
            if (null == GALNOLORAdsPluginMgr)
            {
                return;
            }

            // The cooldown starts before the link is checked, so a click with no link also blocks
            // further clicks for 3 s.
            if (System.DateTime.Now < gNextCanOpenUrlTime)
            {
                return;
            }
            // 冷卻時間
            gNextCanOpenUrlTime = System.DateTime.Now.AddSeconds(C_CanClickInterval);

            string strLink = GALNOLORAdsPluginMgr.GetLinkUrl();
            if (!string.IsNullOrEmpty(strLink))
            {
                Application.OpenURL(strLink);

                CsAdsPluginsFlurry.logEvent(GALNOLORAdsPluginMgr.GetMainSpriteName() + " Click!LinkTo:" + strLink);
            }
        }
        catch (System.Exception ex)
        {
            LogAdError("OnClickAdPic() Error!", ex);
        }
    }

    /// <summary>
    /// Ads檔內部使用的設定名稱
    /// </summary>
    public const string C_AdMainCamObjName = "AdsCamera";
    const string C_PluginMgrObjName = "GalnoLorUnityAdsObjManager";
    const string C_PrefabPath = "AdsPrefab/";
    static Vector3 C_DefaultCamPos = new Vector3(30000, 30000, 0);

    static CsGalnolorTeamAdsPlugin m_cAdsPluginMain = null;
    static CsGalnolorTeamAdsPlugin GALNOLORAdsPluginMgr
    {
        get
        {
            try
            {
                if (null == (m_cAdsPluginMain))
                {
                    CreateSet();
                }
            }
            catch (System.Exception ex)
            {
                LogAdError("GetAdsPluginManager Err!", ex);
            }
            return m_cAdsPluginMain;
        }
    }

    /// <summary>
    /// 初始建立，假設未初始建立但有呼叫時會內部補建立。
    /// </summary>
    static void CreateSet()
    {
        try
        {
            // 檢查有無廣告攝影機?
            var cMainCamera = GameObject.Find(C_AdMainCamObjName);
            if (null == cMainCamera)
            {
                // Used only when no camera object with that name exists in the scene yet.
                var cSrcRes = Resources.Load<GameObject>(C_PrefabPath + "AdsCamera");
                if (null != cSrcRes)
                {
                    cMainCamera = GameObject.Instantiate(cSrcRes, C_DefaultCamPos, Quaternion.identity) as GameObject;

                    // Instantiate appends "(Clone)" to the name. Restoring the asset name
                    // "AdsCamera" lets later lookups by C_AdMainCamObjName find this object.
                    cMainCamera.name = cSrcRes.name;
                }
            }

            // 檢查有無管理元件?
            var cNewObj = GameObject.Find(C_PluginMgrObjName);
            if (null == cNewObj)
            {
                cNewObj = new GameObject(C_PluginMgrObjName);
            }

            if (null != cNewObj)
            {
                cNewObj.transform.localPosition = Vector3.zero;
                // Keeps the manager object, and with it the plugin's state, across scene loads.
                GameObject.DontDestroyOnLoad(cNewObj);

                // 專案私有實作檢查。
                m_cAdsPluginMain = cNewObj.GetComponent<CsGalnolorTeamAdsPlugin>();
                if (null == m_cAdsPluginMain)
                {
                    // AddComponent runs Awake at once, but Start runs later, before the
                    // component's first Update. This lets Initialize set the bundle ID before the
                    // control file is requested.
                    m_cAdsPluginMain = cNewObj.AddComponent<CsGalnolorTeamAdsPlugin>();
                }
            }
        }
        catch (System.Exception ex)
        {
            LogAdError("CreateSet() Error!", ex);
        }

    }

    /// <summary>
    /// 初始動作
    /// </summary>
    public static void Initialize(string strBundleID)
    {
        CreateSet();

        if (null != GALNOLORAdsPluginMgr)
        {
            // This must be set before the control file is parsed; otherwise DoReadBundleIDTxt
            // matches nothing and the ad stays disabled.
            GALNOLORAdsPluginMgr.CurrentSoftwareBundleID = strBundleID;
        }
    }

    /// <summary>
    /// 現在是以什麼識別號登入廣告。
    /// </summary>
    public static string CurrentBundleID
    {
        get
        {
            if (null != GALNOLORAdsPluginMgr)
            {
                return GALNOLORAdsPluginMgr.CurrentSoftwareBundleID;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// 遊戲端提供隱藏廣告的方式
    /// </summary>
    public static void DoHide()
    {
        if (null != GALNOLORAdsPluginMgr)
        {
            GALNOLORAdsPluginMgr.ShowFlag = false;
        }
    }

    /// <summary>
    /// 遊戲端提供顯示廣告的方式
    /// </summary>
    public static void DoShow()
    {
        if (null != GALNOLORAdsPluginMgr)
        {
            GALNOLORAdsPluginMgr.ShowFlag = true;
        }
    }


    /// <summary>
    /// 遊戲端提供改變廣告位置的方式
    /// </summary>
    public static void ChangePlace(E_AdsPlaceType eType)
    {
        if (null != GALNOLORAdsPluginMgr)
        {
            GALNOLORAdsPluginMgr.CallChangeShowPlace(eType);
        }
    }
}
