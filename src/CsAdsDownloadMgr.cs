/*
 * Queues asset-bundle downloads from a base URL and polls them every frame. DoDownloadOne starts a
 * WWW request and appends it, with its name, to two lists that stay index-aligned. Each Update
 * classifies every pending request, hands finished ones to the static FDoOnCompleteDown callback,
 * then unloads and disposes them. SetFileVer stores a version per name, which later cached
 * downloads of that name pass to the cache loader. FDoOnCompleteDown must be set before a request
 * finishes, because finished requests are removed and disposed whether or not a callback ran.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/************************************************ 
 * CsAdsDownloadMgr 
 * 
 *      進行廣告圖片與其它下載任務管理 
 * 
 ***********************************************/ 
public class CsAdsDownloadMgr : MonoBehaviour 
{ 
    //-------------------- 
    enum E_OneDownloadStatus : int 
    { 
        None = 0, 
        /// <summary>
        /// NotDone keeps a request in the list for the next frame; HasError and Finish both cause
        /// it to be removed and disposed.
        /// </summary>
        NotDone, 
        HasError, 
        Finish, 
    } 

    //-------------------- 
    private const string C_DefaultUpdateUrlPath_Official = "http://ads-cdn.example/AdsPlugin/"; 
    /// <summary>
    /// Chosen instead of the official base when gGALNOLORAdSystem.InDebugMode is true on the first
    /// read of DefaultUrlPath.
    /// </summary>
    private const string C_DefaultUpdateUrlPath_Debug = "http://192.168.32.110/forDownloadsUG/AdsPlugin/"; 

    /// <summary>
    /// Appended to the chosen base, so a name "Banner" resolves to base + "Android/Banner.unity3d".
    /// </summary>
    private const string C_DownloadSubDir_Android = "Android/"; 
    private const string C_DownloadSubDir_iOS = "iPhone/"; 

    /// <summary>
    /// Appended after the name to form the full bundle URL.
    /// </summary>
    private const string C_Default_UnityDownNameTail = ".unity3d"; 

    //-------------------- 
    public static TFuncOfWWW 
        FDoOnCompleteDown = null; 

    //-------------------- 
    private List<string> 
        m_tLoadingNameList = null; 

    /// <summary>
    /// Index i here always pairs with LoadingNameList[i], so every add and every removal must touch
    /// both lists together.
    /// </summary>
    private List<WWW> 
        m_tFileList = null; 

    private string 
        m_strDefaultDownloadUrlPath = string.Empty; 

    private Dictionary<string, int> 
        m_tFileVersionMap = null; 

    //-------------------- 
    private List<WWW> 
        DownloadingList 
    { 
        get 
        { 
            if (m_tFileList == null) 
            { 
                m_tFileList = new List<WWW>(); 
            } 
            return m_tFileList; 
        } 
        set 
        { 
            m_tFileList = value; 
        } 
    } 

    //-------------------- 
    private List<string> 
        LoadingNameList 
    { 
        get 
        { 
            return m_tLoadingNameList; 
        } 
        set 
        { 
            m_tLoadingNameList = value; 
        } 
    } 

    //-------------------- 
    private string 
        DefaultUrlPath 
    { 
        get 
        { 
            // Computed once and cached, so a later change to the debug flag does not change the
            // URL used.
            if (string.IsNullOrEmpty(m_strDefaultDownloadUrlPath)) 
            { 
                if (gGALNOLORAdSystem.InDebugMode) 
                { 
                    m_strDefaultDownloadUrlPath = C_DefaultUpdateUrlPath_Debug; 
                } 
                else 
                { 
                    m_strDefaultDownloadUrlPath = C_DefaultUpdateUrlPath_Official; 
                } 
                m_strDefaultDownloadUrlPath = m_strDefaultDownloadUrlPath + C_DownloadSubDir_Android; 
            } 
            return m_strDefaultDownloadUrlPath; 
        } 
    } 

    //-------------------- 
    private Dictionary<string, int> 
        FileVersionMap 
    { 
        get 
        { 
            if (m_tFileVersionMap == null) 
            { 
                m_tFileVersionMap = new Dictionary<string, int>(); 
            } 
            return m_tFileVersionMap; 
        } 
        set 
        { 
            m_tFileVersionMap = value; 
        } 
    } 

    //-------------------- 
    void Awake() 
    { 
        // Awake gives each component its own fresh lists and map before any download can be
        // queued.
        DownloadingList = new List<WWW>(); 
        DownloadingList.Clear(); 

        LoadingNameList = new List<string>(); 
        LoadingNameList.Clear(); 

        FileVersionMap = new Dictionary<string, int>(); 
        FileVersionMap.Clear(); 
    } 

    //-------------------- 
    void Update() 
    { 
        UpdateAllDownloadingStatus(); 
    } 

    //-------------------- 
    private int GetFileVersion(string strFileName) 
    { 
        if (FileVersionMap == null) 
        { 
            return 0; 
        } 
        if (FileVersionMap.Count <= 0) 
        { 
            return 0; 
        } 

        // Unknown names fall through to 0, the same value returned for an empty map.
        int iRel = 0; 
        if (FileVersionMap.ContainsKey(strFileName)) 
        { 
            iRel = FileVersionMap[strFileName]; 
        } 
        return iRel; 
    } 

    //-------------------- 
    private E_OneDownloadStatus CheckOneDownloadComplete(WWW tDown) 
    { 
        // A null request counts as an error so the caller drops it instead of waiting on it.
        if (tDown == null) 
        { 
            return E_OneDownloadStatus.HasError;
        } 
        if (!tDown.isDone) 
        {
            return E_OneDownloadStatus.NotDone; 
        } 

        // Starts as Finish and is downgraded only by an error string, a 404 page or an exception.
        E_OneDownloadStatus eRel = E_OneDownloadStatus.Finish; 
        try 
        { 
            if (tDown.error != null) 
            { 
                eRel = E_OneDownloadStatus.HasError;
            }
            else if (tDown.assetBundle == null && tDown.bytes != null && tDown.text != null) 
            { 
                // A response that is not a bundle but carries text containing "404 Not Found" is
                // treated as a failed download even though WWW reported no error.
                if (tDown.text.IndexOf("404 Not Found") >= 0) 
                { 
                    eRel = E_OneDownloadStatus.HasError;
                } 
            } 
        } 
        catch (Exception ex) 
        { 
            // Reading assetBundle, bytes or text can throw; any exception marks the request as
            // failed so it gets removed.
            gGALNOLORAdSystem.LogAdError("CheckOneDownloadComplete()", ex); 
            eRel = E_OneDownloadStatus.HasError;
        } 
        return eRel; 
    } 

    //-------------------- 
    private void UpdateAllDownloadingStatus() 
    { 
        if (DownloadingList.Count <= 0) 
        { 
            return; 
        } 

        WWW tDown = null; 
        // Walks backwards so RemoveAt on index i does not shift the entries still to be visited.
        for (int i = DownloadingList.Count - 1; i >= 0; i--) 
        { 
            tDown = DownloadingList[i]; 
            if (tDown == null) 
            { 
                DownloadingList.RemoveAt(i); 
                LoadingNameList.RemoveAt(i); 
            } 
            else 
            { 
                try 
                { 
                    E_OneDownloadStatus eStatus = CheckOneDownloadComplete(tDown); 
                    if (eStatus == E_OneDownloadStatus.Finish && FDoOnCompleteDown != null) 
                    { 
                        // The callback's return picks Unload(true) or Unload(false); an exception
                        // from the callback or from reading assetBundle lands in the catch below,
                        // which removes and disposes the entry.
                        if (FDoOnCompleteDown(tDown) == E_AdsAfterLoadDo.UnloadTrue) 
                        { 
                            // UnloadTrue 代表回呼函數沒有使用資料 故全部清除 
                            tDown.assetBundle.Unload(true); 
                        } 
                        else 
                        { 
                            // UnloadFalse 代表回呼函數已使用讀取到的資料 故保留已載入的物件 
                            tDown.assetBundle.Unload(false); 
                        }
                    } 
                    // Both Finish and HasError end the request here; only NotDone survives to the
                    // next frame.
                    if (eStatus != E_OneDownloadStatus.NotDone) 
                    { 
                        DownloadingList.RemoveAt(i); 
                        LoadingNameList.RemoveAt(i); 
                        tDown.Dispose(); 
                        tDown = null; 
                    } 
                } 
                catch (Exception ex) 
                { 
                    // Removes the entry from both lists so a request that throws is not retried
                    // every frame.
                    gGALNOLORAdSystem.LogAdError("UpdateAllDownloadingStatus() ", ex); 
                    DownloadingList.RemoveAt(i); 
                    LoadingNameList.RemoveAt(i); 
                    tDown.Dispose(); 
                } 
            } 
        } 
    } 

    /////////////////////////////////////////////////////////////////////////////////////////////////// 
    //-------------------- 
    internal void SetFileVer(string strFileName, int iVer) 
    { 
        // Adds a new name or overwrites its existing version; the new value only affects downloads
        // started afterwards.
        if (FileVersionMap.ContainsKey(strFileName)) 
        { 
            FileVersionMap[strFileName] = iVer; 
        } 
        else 
        { 
            FileVersionMap.Add(strFileName, iVer); 
        } 
    } 

    //-------------------- 
    internal void DoDownloadOne(string strFileName, bool bDirDown) 
    { 
        try 
        { 
            // A null name throws on Trim, which the catch below logs, so nothing is queued.
            strFileName = strFileName.Trim(); 
            if (string.IsNullOrEmpty(strFileName)) 
            { 
                return; 
            } 
            // A name still in flight is ignored; once its request is removed, the same name can be
            // queued again.
            if (LoadingNameList.IndexOf(strFileName) >= 0) 
            { 
                return; 
            }
            int iCacheVer = GetFileVersion(strFileName); 

            // Example: name "Banner" in non-debug mode gives C_DefaultUpdateUrlPath_Official +
            // "Android/" + "Banner" + ".unity3d".
            string strNewUrl = DefaultUrlPath + strFileName + C_Default_UnityDownNameTail; 
            WWW tDown = null; 

            // bDirDown fetches directly without the cache; otherwise Unity reuses a cached copy
            // stored under the same URL and version.
            if (bDirDown) 
            { 
                tDown = new WWW(strNewUrl); 
            } 
            else 
            { 
                tDown = WWW.LoadFromCacheOrDownload(strNewUrl, iCacheVer); 
            } 

            // Both lists grow together here, keeping request and name at the same index.
            DownloadingList.Add(tDown); 
            LoadingNameList.Add(strFileName); 
        } 
        catch (Exception ex) 
        { 
            gGALNOLORAdSystem.LogAdError("DoDownloadOne() ", ex); 
        } 
    } 
} 
