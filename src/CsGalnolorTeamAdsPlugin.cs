/*
 * Runs a rotating image ad. Awake seeds the picture list with the sprite already on the ad
 * camera's display script and registers ProcessCompleteDonwload as the download manager's
 * completion callback. Start then requests the control text file. When that file arrives,
 * DoReadBundleIDTxt looks up the current bundle ID and sets IsNowDisabled; clearing it requests
 * the per-ID menu file, whose entries queue image names and store their links. Update then pulls
 * one queued name every half change interval and swaps the shown sprite at random every full
 * change interval. The display is visible only while IsNowDisabled is false and ShowFlag is true.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;


public class CsGalnolorTeamAdsPlugin : MonoBehaviour
{
    /// <summary>
    /// Every comparison of file content, version tags and bundle IDs uses this, so "on", "On" and
    /// "ON" all read as the same switch.
    /// </summary>
    const System.StringComparison C_IgnoreCase = System.StringComparison.OrdinalIgnoreCase;

    const string C_DefaultPicLinkUrl = "https://play.google.com/store/apps/details?id=com.example.sampleapp";
    const string C_EnableAdTxtFile = "AdsBundleIDsCtrl";
    const string C_MenuTxtPackFile = "AdSpriteMenu";
    const string C_FileVer_Zero = "0";
    const string C_FileVer_1_FlurryAPIKEY = "1";
    const string C_EmptyActiveLineString = "NoURL";

    const string C_SplitFileNameAndVerSymbol = ";;";
    /// <summary>
    /// Has the same text as the menu separator. In a version-1 control line the ID comes before it
    /// and the key comes before C_SplitBundleIDAndSwitch, e.g. "a.b.c;;KEY----ON".
    /// </summary>
    const string C_SplitBundleIDAndFlurryKey = ";;";
    const string C_SplitBundleIDAndSwitch = "----";

    const string C_SoftwareAdSysKey_Enable = "ON";
    const string C_SoftwareAdSysKey_Disable = "OFF";

    /// <summary>
    /// Each menu entry spans this many data lines: "name;;version", then the Android link, then the
    /// iOS link. DoReadMenuTxt counts lines modulo this value.
    /// </summary>
    const int C_Int_OneAdInfoMemberCount = 3;


    #region --- 廣告相關物件 ---
    CsAdsPressScript m_cShowScript;
    /// <summary>
    /// Found by the camera object's name and cached once found. While it is missing, every access
    /// repeats the GameObject.Find.
    /// </summary>
    CsAdsPressScript MainShowScript
    {
        get
        {
            if (null == m_cShowScript)
            {
                var cRes = GameObject.Find(gGALNOLORAdSystem.C_AdMainCamObjName);
                if (cRes != null)
                {
                    m_cShowScript = cRes.GetComponentInChildren<CsAdsPressScript>();
                }
            }
            return m_cShowScript;
        }
    }

    /// <summary>
    /// Public, so it can be set from the Inspector. It also sets the download pace through
    /// updateTextureDownloadInterval.
    /// </summary>
    public float changeSpriteSecInterval = 15f;
    DateTime m_dtNextChangeAdTime = DateTime.Now;
    DateTime NextChangeAdTime { get { return m_dtNextChangeAdTime; } set { m_dtNextChangeAdTime = value; } }

    List<Sprite> m_tSpriteList;
    List<Sprite> PicList
    {
        get
        {
            if (null == m_tSpriteList)
            {
                m_tSpriteList = new List<Sprite>();
            }
            return m_tSpriteList;
        }
        set { m_tSpriteList = value; }
    }

    string m_strMenuTxtFileVer = C_FileVer_Zero;
    string MenuTxtFileVer { get { return m_strMenuTxtFileVer; } set { m_strMenuTxtFileVer = value; } }

    Dictionary<string, TConnUrl> m_tLinkUrlMap;
    Dictionary<string, TConnUrl> NameToLinkUrlMap { get { return m_tLinkUrlMap; } set { m_tLinkUrlMap = value; } }

    CsAdsNetCheck m_cNetCheck;
    CsAdsNetCheck MyNetChecker { get { return m_cNetCheck; } set { m_cNetCheck = value; } }

    CsAdsDownloadMgr m_cDownloadMgr;
    CsAdsDownloadMgr DownloadMgr { get { return m_cDownloadMgr; } set { m_cDownloadMgr = value; } }

    List<string> m_tNeedDownloadSpriteList;
    /// <summary>
    /// Used as a first-in, first-out queue: UpdateNeedDownload takes index 0 and removes it.
    /// </summary>
    List<string> NeedDownloadPicNameList { get { return m_tNeedDownloadSpriteList; } set { m_tNeedDownloadSpriteList = value; } }

    /// <summary>
    /// With the default 15 s, one queued image is requested every 7.5 s.
    /// </summary>
    float updateTextureDownloadInterval { get { return changeSpriteSecInterval / 2f; } }
    DateTime m_dtNextUpdateNewDownloadTime = DateTime.Now;
    DateTime NextNewDownloadTime { get { return m_dtNextUpdateNewDownloadTime; } set { m_dtNextUpdateNewDownloadTime = value; } }
    #endregion
		

    #region --- 遊戲執行相關 ---
    string m_strCurrentSoftwareBundleIdentifier = string.Empty;

    /// <summary> 這個瓦體無網路就無法運作 </summary>
    bool IsNetworking { get { return MyNetChecker == null ? false : MyNetChecker.IsNetworkAvailableNow; } }

    /// <summary> 顯示識別號 </summary>
    internal string CurrentSoftwareBundleID
    {
        get { return m_strCurrentSoftwareBundleIdentifier; }
        set { m_strCurrentSoftwareBundleIdentifier = value; }
    }

    /// <summary>
    /// Start sets this to true before any file is read, so the ad stays hidden until the control
    /// file says ON.
    /// </summary>
    bool m_bDisabledByBundleID = false;
    #endregion

    void Awake()
    {
        // The lists and map are rebuilt empty; the default sprite is added back just below.
        PicList = new List<Sprite>();
        PicList.Clear();

        NameToLinkUrlMap = new Dictionary<string, TConnUrl>();
        NameToLinkUrlMap.Clear();

        NeedDownloadPicNameList = new List<string>();
        NeedDownloadPicNameList.Clear();

        // 方便Callback
        // 先對目前所存在的預設圖塞資料。
        if (null != MainShowScript && (null != MainShowScript.MainSprite))
        {
            // The existing sprite is keyed by its name with a default link. Clicks on it then have
            // a target, and CheckSpriteExists keeps a menu entry with the same name from being
            // downloaded again.
            PicList.Add(MainShowScript.MainSprite);
            NameToLinkUrlMap.Add(MainShowScript.MainSprite.name, new TConnUrl(C_DefaultPicLinkUrl, string.Empty));
        }

        if (null == MyNetChecker)
        {
            MyNetChecker = new CsAdsNetCheck();
        }
        // Assigned on the type, so the completion callback is shared and points at the last plugin
        // instance to run Awake.
        CsAdsDownloadMgr.FDoOnCompleteDown = ProcessCompleteDonwload;
        if (null == DownloadMgr)
        {
            // If none is assigned, the download manager is added to this same GameObject.
            DownloadMgr = gameObject.AddComponent< CsAdsDownloadMgr >();
        }
    }

    void Start()
    {
        // Keeps Update and its timers running when the player loses focus, on platforms that
        // honour the setting.
        Application.runInBackground = true;

        RefreshChangePicTime();
        RefreshNewDownTime();

        // Assigning true only refreshes visibility and hides the display; the menu download is
        // started only when the control file later sets it to false.
        IsNowDisabled = true;

        // The control file is always requested first, because its content decides whether the menu
        // file is fetched at all.
        CallDownload(C_EnableAdTxtFile, true);
    }

    void Update()
    {
        if (null != MyNetChecker)
        {
            MyNetChecker.DoUpdate();
        }

        // Downloads are advanced before the sprite change on each frame.
        UpdateNeedDownload();
        UpdateChangeAdSprite();
    }

    void RefreshChangePicTime()
    {
        NextChangeAdTime = System.DateTime.Now.AddSeconds(changeSpriteSecInterval);
    }

    void RefreshNewDownTime()
    {
        NextNewDownloadTime = System.DateTime.Now.AddSeconds(updateTextureDownloadInterval);
    }

    void UpdateChangeAdSprite()
    {
        try
        {
            if (null == MainShowScript)
            {
                return;
            }

            // 要設定顯示成的狀況
            if (IsNowDisabled)
            {
                return;
            }

            if (null == PicList)
            {
                return;
            }

            if (PicList.Count < 1)
            {
                return;
            }

            // 如果只有一張圖且已經設定成該張圖的狀態，則直接不作動
            if (PicList.Count == 1 && null != MainShowScript.MainSprite && MainShowScript.MainSprite == PicList[0])
            {
                return;
            }

            // 如果還沒有到換圖時間，則取消
            if (System.DateTime.Now < NextChangeAdTime)
            {
                return;
            }
            // The timer is reset before a sprite is picked, so even a null pick waits a full
            // interval before the next try.
            RefreshChangePicTime();

            // The int overload excludes the upper bound, so idx is in 0..Count-1. It can pick the
            // sprite that is already shown, so the visible image does not change on every
            // interval.
            int idx = UnityEngine.Random.Range(0, PicList.Count);
            var cTex = PicList[idx];
            if (null != cTex)
            {
                MainShowScript.SetNewPic(cTex);
            }
        }
        catch (Exception ex)
        {
            gGALNOLORAdSystem.LogAdError("UpdateChangeAdSprite() Err!", ex);
        }
    }

    void UpdateNeedDownload()
    {
        // While offline the queue waits, and the timer is not reset, so the first check after the
        // network returns can download at once.
        if (false == IsNetworking)
        {
            return;
        }
        if (null == NeedDownloadPicNameList)
        {
            return;
        }
        if (0 >= NeedDownloadPicNameList.Count)
        {
            return;
        }
        // 如果還沒到換到時間則取消
        if (System.DateTime.Now < NextNewDownloadTime)
        {
            return;
        }

        // One name per interval: with 15 s, three queued images are requested at about 0, 7.5 and
        // 15 s after the timer first allows it.
        RefreshNewDownTime();

        // The name is removed before the request is made, so this loop does not queue it again if
        // the download fails.
        var strName = NeedDownloadPicNameList[0];
        NeedDownloadPicNameList.RemoveAt(0);

        if (!string.IsNullOrEmpty(strName))
        {
            CallDownload(strName, false);
        }
    }

    /// <summary>
    /// Text files are requested with true and queued images with false. Nothing happens if no
    /// download manager exists.
    /// </summary>
    void CallDownload(string strFileName, bool bDirectDown)
    {
        if (null == DownloadMgr)
        {
            return;
        }
        DownloadMgr.DoDownloadOne(strFileName, bDirectDown);
    }

    /// <summary>
    /// Matches by sprite name and skips null entries. A null or empty name returns false.
    /// </summary>
    bool CheckSpriteExists(string _strName)
    {
        if (string.IsNullOrEmpty(_strName))
        {
            return false;
        }
        var cRes = PicList.Find(
                (Sprite _sp) =>
                {
                    if (null == _sp)
                    {
                        return false;
                    }
                    if (_sp.name == _strName)
                    {
                        return true;
                    }
                    return false;
                });
        // Uses Unity's object-to-bool conversion, which is false when Find returned null.
        if (cRes)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the text before the first strKey and removes that text plus the key from strText.
    /// For example, "a;;b" with ";;" returns "a" and leaves "b". Without the key, it returns the
    /// whole text and leaves strText empty.
    /// </summary>
    static string CutStrBeforeKey(ref string strText, string strKey)
    {
        string strResult = string.Empty;
        int idx = strText.IndexOf(strKey);
        if (idx < 0)
        {
            strResult = strText;
            strText = string.Empty;
        }
        else
        {
            strResult = strText.Substring(0, idx);
            strText = strText.Remove(0, idx + strKey.Length);
        }
        return strResult;
    }

    /// <summary>
    /// 從 TextAsset讀東西出來，要記得先Unload掉 TextAsset
    /// </summary>
    void DoReadBundleIDTxt(TextAsset cText)
    {
        if (null == cText)
        {
            return;
        }

        StringReader rMyReader = new StringReader(cText.text);
        try
        {
            // Without a bundle ID no line can match, so IsNowDisabled keeps the value set in Start
            // and the ad stays hidden.
            if (string.IsNullOrEmpty(CurrentSoftwareBundleID))
            {
                return;
            }

            string strReadLine = string.Empty;
            string VerText = string.Empty;
            bool bIsFirstLine = false;

            string strTargetID = string.Empty;
            bool bThisGameAndEnable = false;

            string strAPIKey = string.Empty;
            while ((strReadLine = rMyReader.ReadLine()) != null)
            {
                // 去掉前後空格
                strReadLine = strReadLine.Trim();

                // 去掉註解
                if (strReadLine.IndexOf("//") == 0)
                {
                    continue;
                }

                // 判斷是否空行
                if (string.IsNullOrEmpty(strReadLine))
                {
                    continue;
                }

                // The first remaining line is the version tag that selects how every later line is
                // split.
                if (!bIsFirstLine)
                {
                    VerText = strReadLine;
                    bIsFirstLine = true;
                    continue;
                }
                else
                {
                    bThisGameAndEnable = false;

					// V2
                    if (string.Equals(VerText, C_FileVer_Zero, C_IgnoreCase))
                    {
						// 拆解 (ID, Bool)
                        strTargetID = CutStrBeforeKey(ref strReadLine, C_SplitBundleIDAndSwitch);
                        strTargetID = strTargetID.Trim();
                        if (string.IsNullOrEmpty(strReadLine))
                        {
                            continue;
                        }

						// 比較 BundleID
                        if (string.Equals(strTargetID, CurrentSoftwareBundleID, C_IgnoreCase))
                        {
                            bThisGameAndEnable = true;
                        }
                    }
					// V3
					else if (string.Equals(VerText, C_FileVer_1_FlurryAPIKEY, C_IgnoreCase))
                    {
						// 拆解 (ID, APIKey, Bool)
                        strTargetID = CutStrBeforeKey(ref strReadLine, C_SplitBundleIDAndFlurryKey);
                        strTargetID = strTargetID.Trim();
                        if (string.IsNullOrEmpty(strReadLine))
                        {
                            continue;
                        }

						// 比較 BundleID
                        if (string.Equals(strTargetID, CurrentSoftwareBundleID, C_IgnoreCase))
                        {
                            strAPIKey = CutStrBeforeKey(ref strReadLine, C_SplitBundleIDAndSwitch);
                            strAPIKey = strAPIKey.Trim();
                            // A matching line with an empty key is skipped, and the search goes on
                            // to later lines.
                            if (string.IsNullOrEmpty(strAPIKey))
                            {
                                continue;
                            }
                            // The key is started before the switch is read, so it runs even when
                            // the switch is OFF or unrecognised.
                            CsAdsPluginsFlurry.DoFlurryStart(strAPIKey);
                            bThisGameAndEnable = true;
                        }
                    }
                    else
                    {
                        // 未知版本取消
                    }

                    // The first accepted line ends the search. A switch other than ON or OFF
                    // leaves IsNowDisabled unchanged but still stops the loop.
                    if (bThisGameAndEnable)
                    {
                        strReadLine = strReadLine.Trim();
                        if (string.Equals(strReadLine, C_SoftwareAdSysKey_Enable, C_IgnoreCase))
                        {
                            // Through the setter, this also requests the menu file for the current
                            // bundle ID.
                            IsNowDisabled = false;
                        }
                        else if (string.Equals(strReadLine, C_SoftwareAdSysKey_Disable, C_IgnoreCase))
                        {
                            IsNowDisabled = true;
                        }

                        break;
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            gGALNOLORAdSystem.LogAdError("DoReadBundleIDTxt()", ex);
        }
        finally
        {
            // Runs on the early return and on exceptions as well, so the reader is always closed.
            rMyReader.Close();
            rMyReader = null;
        }
    }

    /// <summary>
    /// 讀取廣告圖相關資料，已經確定資料有下載完成後，讀取文字檔。
    /// </summary>
    void DoReadMenuTxt(TextAsset _ta)
    {
        if (null == _ta)
        {
            return;
        }

        StringReader rMyReader = new StringReader(_ta.text);
        try
        {
            bool bIsFirst = true;
            int iMemberOrder = 0;
            string strReadLine = null;
            int iFileVer = 0;
            string strFileName = string.Empty;
            int iResult = -1;
            // Holds the links of the entry being read until its third line stores it in the map.
            TConnUrl rTempInfo = new TConnUrl(string.Empty, string.Empty);
            while ((strReadLine = rMyReader.ReadLine()) != null)
            {
                strReadLine = strReadLine.Trim();

                // 去掉註解
                if (strReadLine.IndexOf("//") == 0)
                {
                    continue;
                }

                // 判斷是否空行
                if (string.IsNullOrEmpty(strReadLine))
                {
                    continue;
                }

                // The first data line is kept as MenuTxtFileVer. Entries are counted only from the
                // lines after it.
                if (bIsFirst)
                {
                    MenuTxtFileVer = strReadLine;
                    bIsFirst = false;
                    continue;
                }
                else
                {
                    iResult = iMemberOrder % C_Int_OneAdInfoMemberCount;
                    switch (iResult)
                    {
                        case 0:
                            strFileName = CutStrBeforeKey(ref strReadLine, C_SplitFileNameAndVerSymbol);
                            // Convert.ToInt32 throws on text that is not a number. The catch below
                            // then ends parsing, and entries read so far stay in effect.
                            iFileVer = Convert.ToInt32(strReadLine);
                            if (null != DownloadMgr)
                            {
                                DownloadMgr.SetFileVer(strFileName, iFileVer);
                            }
                            // Each entry starts from its own empty TConnUrl, so links from the
                            // previous entry do not carry over.
                            rTempInfo = new TConnUrl(string.Empty, string.Empty);

                            // Only sprites already built are checked, so a name listed twice in
                            // the file is queued twice.
                            if (!CheckSpriteExists(strFileName))
                            {
                                NeedDownloadPicNameList.Add(strFileName);
                            }
                            break;

                        case 1:
                            // A line reading NoURL leaves this link as constructed instead of
                            // storing the marker text.
                            if (!string.Equals(strReadLine, C_EmptyActiveLineString, C_IgnoreCase))
                            {
                                rTempInfo.Link_Android = strReadLine;
                            }
                            break;

                        case 2:
                            if (!string.Equals(strReadLine, C_EmptyActiveLineString, C_IgnoreCase))
                            {
                                rTempInfo.Link_iOS = strReadLine;
                            }
                            // The map is written only on the third line. If the file ends after an
                            // entry's first or second line, that image is still downloaded but has
                            // no link entry, so ProcessCompleteDonwload does not turn it into a
                            // sprite.
                            SetOnePicNameLinkUrl(strFileName, rTempInfo);
                            break;
                    }

                    ++iMemberOrder;
                }

            }
        }
        catch (System.Exception ex)
        {
            gGALNOLORAdSystem.LogAdError("DoReadMenuTxt()", ex);
        }
        finally
        {
            rMyReader.Close();
            rMyReader = null;
        }

    }

    /// <summary>
    /// 設定下載完後要前往的網址，以後以函式方式做成查詢
    /// </summary>
    void SetOnePicNameLinkUrl(string strPicName, TConnUrl rInfo)
    {
        // Adds or replaces the entry, so a later entry with the same name wins. A missing map
        // silently drops the entry.
        if (null == NameToLinkUrlMap)
        {
            return;
        }
        if (false == NameToLinkUrlMap.ContainsKey(strPicName))
        {
            NameToLinkUrlMap.Add(strPicName, rInfo);
        }
        else
        {
            NameToLinkUrlMap[strPicName] = rInfo;
        }
    }

    /// <summary>
    /// 利用 Texture創出來的 Sprite放入集合
    /// </summary>
    void CreateOneSprite(Texture2D _tt)
    {
        try
        {
            if (null == _tt)
            {
                return;
            }

            // Covers the whole texture with a centred pivot. The texture's name is copied below so
            // that CheckSpriteExists and GetLinkUrl can find the sprite by name.
            Sprite cMySprite = Sprite.Create(_tt, new Rect(0, 0, _tt.width, _tt.height), new Vector2(0.5f, 0.5f));
            if (cMySprite != null)
            {
                cMySprite.name = _tt.name;
                PicList.Add(cMySprite);
            }
        }
        catch (System.Exception ex)
        {
            gGALNOLORAdSystem.LogAdError("CreateOneSprite()", ex);
        }
    }

    /// <summary>
    /// 讀http下來的原始資料
    /// </summary>
    static T LoadBundle<T>(string _strObjName, WWW _www)
        where T : UnityEngine.Object
    {
        // Stays null when the request or bundle is missing, when the bundle has no asset with that
        // name, or when the asset is not a T.
        T cMyClass = null;

        try
        {
            if (null != _www && null != _www.assetBundle && _www.assetBundle.Contains(_strObjName))
            {
                cMyClass = _www.assetBundle.Load(_strObjName) as T;
            }
        }
        catch (System.Exception ex)
        {
            gGALNOLORAdSystem.LogAdError("LoadBundle<T>()", ex);
        }

        return cMyClass;
    }

    /// <summary>
    /// 取得目前要讀取的廣告文字資料。
    /// </summary>
    string GetMenuTextFileFullName()
    {
        // For example, bundle ID "x.y" gives "AdSpriteMenu_x.y". Without an ID the result is just
        // "AdSpriteMenu".
        string strResult = C_MenuTxtPackFile;
        if (false == string.IsNullOrEmpty(CurrentSoftwareBundleID))
        {
            strResult = strResult + "_" + CurrentSoftwareBundleID;
        }
        return strResult;
    }


    /// <summary>
    /// 判斷是否是讀取Txt，要讀，是否應該停止Loop
    /// </summary>
    bool HandleReadDownloadTxt(string strFileName, WWW tDown)
    {
        // Returns true for either of the two text files, even when their asset fails to load. It
        // returns false otherwise, so the caller treats the download as an image.
        if (null == tDown)
        {
            return false;
        }

        E_MyTxtReadKind eReadKind = E_MyTxtReadKind.None;
        if (string.Equals(C_EnableAdTxtFile, strFileName, C_IgnoreCase))
        {
            eReadKind = E_MyTxtReadKind.EnableAdTxtFile;
        }
        else if (string.Equals(GetMenuTextFileFullName(), strFileName, C_IgnoreCase))
        {
            eReadKind = E_MyTxtReadKind.MenuListFile;
        }
        else
        {
            return false;
        }

        TextAsset cPackTxtAsset = LoadBundle<TextAsset>(strFileName, tDown);
        switch (eReadKind)
        {
            case E_MyTxtReadKind.EnableAdTxtFile:
                DoReadBundleIDTxt(cPackTxtAsset);
                break;

            case E_MyTxtReadKind.MenuListFile:
                DoReadMenuTxt(cPackTxtAsset);
                break;
        }
        // The text asset is released right after parsing, because only the parsed values are kept.
        Resources.UnloadAsset(cPackTxtAsset);
        return true;
    }

    /// <summary>
    /// 實做EnableAd或是Menu等相關原始檔的讀取及處理。
    /// </summary>
    internal E_AdsAfterLoadDo ProcessCompleteDonwload(WWW tCompleteWWW)
    {
        // UnloadTrue is the default and is also returned on null input or an exception.
        // UnloadFalse is returned only when an image was turned into a sprite.
        E_AdsAfterLoadDo eNextStep = E_AdsAfterLoadDo.UnloadTrue;
        try
        {
            if (null == tCompleteWWW)
            {
                return eNextStep;
            }

            // 這張圖名稱，以及下一步。
            // 最子版本開發正確唯一值方式為讀 tCompleteWWW.assetBundle.name
            // 而 unity推算名會造成不同 .exe名得到相同值的可能。
            var strMainAssetName = tCompleteWWW.assetBundle.mainAsset.name;

            if (true == HandleReadDownloadTxt(strMainAssetName, tCompleteWWW))
            {
                eNextStep = E_AdsAfterLoadDo.UnloadTrue;
            }
            else if (string.Empty != GetLinkUrl(strMainAssetName)) // 代表這個廣告圖有存在需要顯示
            {
                Texture2D cMyTexture = LoadBundle<Texture2D>(strMainAssetName, tCompleteWWW);
                CreateOneSprite(cMyTexture);
                eNextStep = E_AdsAfterLoadDo.UnloadFalse;	// 這樣gpu會需要比較久的資源
            }
        }
        catch (System.Exception ex)
        {
            gGALNOLORAdSystem.LogAdError("ProcessCompleteDonwload()", ex);
        }
        return eNextStep;
    }


    /// <summary>
    /// 取得目前圖片的超連結。
    /// </summary>
    string GetLinkUrl(string strPicName)
    {
        try
        {
            if (null == NameToLinkUrlMap)
            {
                return string.Empty;
            }
            if (false == NameToLinkUrlMap.ContainsKey(strPicName))
            {
                return string.Empty;
            }

            // Only the Android link is returned from this lookup.
            return NameToLinkUrlMap[strPicName].Link_Android;
        }
        catch (System.Exception ex)
        {
            gGALNOLORAdSystem.LogAdError("GetLinkUrl() Err!", ex);
            return string.Empty;
        }
    }

    /// <summary>
    /// Setting false requests the menu file every time it is assigned, even when the value was
    /// already false. Both values refresh visibility.
    /// </summary>
    bool IsNowDisabled
    {
        get
        {
            return m_bDisabledByBundleID;
        }
        set
        {
            m_bDisabledByBundleID = value;
            if (false == value)
            {
                CallDownload(GetMenuTextFileFullName(), true);
            }
            RefreshShowVisible();
        }
    }

    /// <summary>
    /// 應該要用BundleID來設定顯示或不顯示。
    /// 依附在 ShowFlag上
    /// </summary>
    void RefreshShowVisible()
    {
        if (null == MainShowScript)
        {
            return;
        }
        // Visible only when the control file enabled the ad and the game has not hidden it through
        // ShowFlag.
        MainShowScript.Visible = (false == IsNowDisabled) && ShowFlag;
    }

    /// <summary>
    /// 改變廣告準位
    /// </summary>
    /// <param name="eType"></param>
    public void CallChangeShowPlace(E_AdsPlaceType eType)
    {
        if (null == MainShowScript)
        {
            return;
        }
        MainShowScript.ShowPlaceType = eType;
    }

    /// <summary>
    /// Starts true, so the ad shows as soon as the control file enables it unless the game calls
    /// DoHide first.
    /// </summary>
    bool m_bSetShowBySoftware = true;

    /// <summary>
    /// 由Android或iOS遊戲端來切換使用外部遊戲與否，
    /// 若外部遊戲識別號打開則依訊息看是否使用該系統。
    /// </summary>
    public bool ShowFlag
    {
        get { return m_bSetShowBySoftware; }
        set
        {
            m_bSetShowBySoftware = value;
            RefreshShowVisible();
        }
    }

    /// <summary>
    /// 送 Flurry用
    /// </summary>
    internal string GetMainSpriteName()
    {
        if (null == MainShowScript)
        {
            return string.Empty;
        }

        if (null == MainShowScript.MainSprite)
        {
            return string.Empty;
        }

        return MainShowScript.MainSprite.name;
    }

    /// <summary>
    /// 送 Flurry連結用
    /// </summary>
    internal string GetLinkUrl()
    {
        if (null == MainShowScript)
        {
            return string.Empty;
        }

        if (null == MainShowScript.MainSprite)
        {
            return string.Empty;
        }

        return GetLinkUrl(MainShowScript.MainSprite.name);
    }

    /// <summary>
    /// Tells which of the two text files HandleReadDownloadTxt is parsing.
    /// </summary>
    enum E_MyTxtReadKind
    {
        None = 0,

        /// <summary> 設定文字檔全名 AdsBundleIDsCtrl </summary>
        EnableAdTxtFile = 1,

        /// <summary> 設定文字檔全名 "AdSpriteMenu" + "_" + "CurrentSoftwareBundleID" </summary>
        MenuListFile,
    }
}
