/*
 * Runs the ad system against a local AdsServer. HttpClient.DefaultProxy routes the process's
 * HttpClient requests to that server, which answers from the folder in its Root and logs each URL
 * with its status. Each test writes a root, usually a temp folder from Root, then calls Init and
 * checks the logged requests, the console output captured by Output, and the banner. The server,
 * the proxy and the game's statics are shared, so Init resets the root and the log and rebuilds
 * the scene every time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class AdsTests
{
    const string Cdn = "ads-cdn.example/AdsPlugin/Android/";
    const string Id = "com.example.cardgame";
    static readonly string Sample = Path.Combine(AppContext.BaseDirectory, "../../../../stubs/AdsServer/sample");
    static readonly AdsServer Server = StartServer();

    static AdsServer StartServer()
    {
        AdsServer cServer = new AdsServer(Sample, 0);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + cServer.Port);
        return cServer;
    }

    // A folder of its own for the server: pairs of a path under it and the file's text.
    static string Root(params string[] pFiles)
    {
        string strRoot = Directory.CreateTempSubdirectory().FullName;
        // pFiles comes in path-then-text pairs, so an odd count throws on pFiles[i + 1].
        for (int i = 0; i < pFiles.Length; i += 2)
        {
            string strFile = Path.Combine(strRoot, pFiles[i]);
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            File.WriteAllText(strFile, pFiles[i + 1]);
        }
        return strRoot;
    }

    static string SampleText(string strName)
    {
        return File.ReadAllText(Path.Combine(Sample, Cdn, strName + ".txt"));
    }

    static List<string> Requests()
    {
        // The copy is made under the same lock that Init uses to clear the list, so callers can
        // search it without holding the lock.
        lock (Server.Requests)
        {
            return new List<string>(Server.Requests);
        }
    }

    // The game's start: its scene, then Initialize with a short picture interval, as set in the
    // inspector, and a second of frames.
    static void Init(string strRoot, string strId = Id, bool bAdsCamera = true)
    {
        // These are set before the scene is built and Initialize runs, so no request of this test
        // is served from the previous root or lands in the old log.
        Server.Root = strRoot;
        lock (Server.Requests)
        {
            Server.Requests.Clear();
        }
        Program.BuildScene();
        GameObject.Find(gGALNOLORAdSystem.C_AdMainCamObjName).SetActive(bAdsCamera);
        gGALNOLORAdSystem.Initialize(strId);
        GameObject.Find("GalnoLorUnityAdsObjManager").GetComponent<CsGalnolorTeamAdsPlugin>().changeSpriteSecInterval = 0.2f;
        EngineLoop.Run(1f);
    }

    static string Output(Action a, bool bErrors = false)
    {
        StringWriter w = new StringWriter();
        TextWriter old = bErrors ? Console.Error : Console.Out;
        Action<TextWriter> aSet = bErrors ? Console.SetError : Console.SetOut;
        // Synchronized serialises writes that come from several threads, and the finally block
        // restores the old writer even if the action throws.
        aSet(TextWriter.Synchronized(w));
        try
        {
            a();
        }
        finally
        {
            aSet(old);
        }
        return w.ToString();
    }

    [Theory]
    [InlineData("1\n// comment\ncom.example.cardgame;;KEY1----ON", true, true)]
    [InlineData("0\ncom.example.cardgame----ON", true, false)]
    [InlineData("1\ncom.example.cardgame;;KEY1----OFF", false, true)]
    [InlineData("0\ncom.example.othergame----ON\ncom.example.cardgame----OFF", false, false)]
    [InlineData("2\ncom.example.cardgame----ON", false, false)]
    public void InitializeAppliesThisIdsLine(string strCtrl, bool bShown, bool bFlurry)
    {
        // Each case is a control file: a number, then lines made of a bundle ID, an optional ;;
        // key, ---- and ON or OFF, with // lines skipped. Traced through the cases: a key starts
        // the session whether the line says ON or OFF, and ON shows the banner and fetches this
        // ID's picture list. Lines for other IDs are ignored, and a first line of 2 keeps the
        // banner hidden even beside ON.
        string strOut = Output(() => Init(Root(Cdn + "AdsBundleIDsCtrl.txt", strCtrl)));
        Assert.Equal(Id, gGALNOLORAdSystem.CurrentBundleID);
        Assert.Equal(bFlurry, strOut.Contains("Flurry onStartSession(KEY1, False, False)"));
        Assert.Equal(bShown, Program.Banner.Visible);
        Assert.Equal(bShown, Requests().Exists(r => r.Contains("AdSpriteMenu_" + Id)));
        // DoShow keeps what the control file decided, so it does not show a banner that the file
        // turned off.
        gGALNOLORAdSystem.DoShow();
        Assert.Equal(bShown, Program.Banner.Visible);
    }

    [Fact]
    public void LinkedPicturesAreFetchedAndShownInTurn()
    {
        Init(Sample);
        HashSet<string> tShown = new HashSet<string>();
        float fEnd = Time.time + 6;
        while (Time.time < fEnd && tShown.Count < 3)
        {
            EngineLoop.Run(0.05f);
            tShown.Add(Program.Banner.MainSprite.name);
            Assert.True(Program.Banner.MainSprite.texture != null);
        }
        Assert.Equal(new[] { "Ad_01", "Ad_02", "Default_384x60" }, new SortedSet<string>(tShown));
        Assert.Contains("http://" + Cdn + "Ad_03.unity3d 200 OK", Requests());
        Assert.Equal(1.628f, Program.Banner.transform.localScale.x, 3);
    }

    [Fact]
    public void OfflineThePictureQueueWaits()
    {
        Init(Root(Cdn + "AdsBundleIDsCtrl.txt", SampleText("AdsBundleIDsCtrl"), Cdn + "AdSpriteMenu_" + Id + ".txt", SampleText("AdSpriteMenu_" + Id)));
        EngineLoop.Run(1f);
        // With no netcheck file the check gets a 404 and counts as offline. The control file and
        // the picture list still download, but no linked picture is requested.
        Assert.Contains("http://netcheck.example/ 404 Not Found", Requests());
        Assert.Contains("http://" + Cdn + "AdSpriteMenu_" + Id + ".unity3d 200 OK", Requests());
        Assert.DoesNotContain(Requests(), r => r.Contains("Ad_0"));
    }

    [Fact]
    public void DownloadFaultsAreLoggedOnceAndDropped()
    {
        string strErrors = Output(() => Init(Root(Cdn + "AdsBundleIDsCtrl.unity3d", "no bundle")), true);
        // Split gives one more piece than there are matches, so this counts exactly two errors for
        // a .unity3d file that holds plain text.
        Assert.Equal(2, strErrors.Split("Error! ").Length - 1);
        Assert.False(Program.Banner.Visible);
    }

    [Fact]
    public void TapOpensTheShownPicturesLinkOnceInThreeSeconds()
    {
        Init(Root(Cdn + "AdsBundleIDsCtrl.txt", SampleText("AdsBundleIDsCtrl")));
        Assert.Contains("http://" + Cdn + "AdSpriteMenu_" + Id + ".unity3d 404 Not Found", Requests());
        Application.openedURLs.Clear();
        // Setting gNextCanOpenUrlTime to now ends the cooldown. The tap then starts a new
        // cooldown, so the immediate second tap opens nothing.
        gGALNOLORAdSystem.gNextCanOpenUrlTime = DateTime.Now;
        string strOut = Output(() => Program.Do("tap 400 60"));
        Assert.Equal(1, Application.openedURLs.Count);
        Assert.Contains("Flurry logEvent(Default_384x60 Click!LinkTo:" + Application.openedURLs[0] + ", False)", strOut);
        Program.Do("tap 400 60");
        Assert.Equal(1, Application.openedURLs.Count);

        gGALNOLORAdSystem.gNextCanOpenUrlTime = DateTime.Now;
        // (400, 600) misses the banner, so nothing opens even with no cooldown, while a fresh
        // press on the banner opens the link on the next frame.
        Program.Do("tap 400 600");
        Assert.Equal(1, Application.openedURLs.Count);
        Input.Press(new Vector2(400, 60), false);
        EngineLoop.Frame();
        Assert.Equal(2, Application.openedURLs.Count);

        // A finger held on the banner past the cooldown is still the same tap.
        gGALNOLORAdSystem.gNextCanOpenUrlTime = DateTime.Now;
        Input.Press(new Vector2(400, 60), true, TouchPhase.Stationary);
        EngineLoop.Frame();
        Assert.Equal(2, Application.openedURLs.Count);
    }

    [Fact]
    public void WithoutAnAdsCameraTheControlFileIsStillApplied()
    {
        Init(Root(Cdn + "AdsBundleIDsCtrl.txt", SampleText("AdsBundleIDsCtrl")), Id, false);
        Assert.Contains("http://" + Cdn + "AdSpriteMenu_" + Id + ".unity3d 404 Not Found", Requests());
    }

    [Fact]
    public void HideShowAndPlace()
    {
        Init(Root(Cdn + "AdsBundleIDsCtrl.txt", SampleText("AdsBundleIDsCtrl")));
        Program.Do("hide");
        Assert.False(Program.Banner.Visible);
        Program.Do("show");
        Assert.True(Program.Banner.Visible);

        SpriteRenderer r = Program.Banner.GetComponent<SpriteRenderer>();
        Program.Do("place Top");
        // The banner's edge, its centre plus or minus half its height, sits at ±5, which is the
        // half height of a view of orthographicSize 5.
        Assert.Equal(5f, Program.Banner.transform.localPosition.y + r.bounds.size.y / 2, 0.01f);
        Program.Do("place Bottom");
        Assert.Equal(-5f, Program.Banner.transform.localPosition.y - r.bounds.size.y / 2, 0.01f);
    }

    [Fact]
    public void BannerIsLaidOutAgainWhenTheAspectChanges()
    {
        Program.BuildScene();
        Program.Do("screen 800 800");
        // Worked: 800 by 800 is aspect 1, so a view of orthographicSize 5 is 10 units wide. The
        // 384-pixel default picture is 3.84 units at 100 pixels a unit, so a scale of 10 / 3.84 ≈
        // 2.604 makes it fill the width.
        Assert.Equal(10 / 3.84f, Program.Banner.transform.localScale.x, 4);
    }

    [Fact]
    public void FlurryCallsWaitForAKey()
    {
        // The key is a private static that outlives each test, so reflection empties it to undo
        // starts made by earlier tests.
        typeof(CsAdsPluginsFlurry).GetField("m_strAppCode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, "");
        Dictionary<string, string> tParams = new Dictionary<string, string> { { "level", "3" } };
        Action aCalls = () =>
        {
            CsAdsPluginsFlurry.onEndSession();
            CsAdsPluginsFlurry.logEvent("plain");
            CsAdsPluginsFlurry.logEvent("timed", true);
            CsAdsPluginsFlurry.logEvent("with", tParams);
            CsAdsPluginsFlurry.onPageView();
            CsAdsPluginsFlurry.onError("e1", "msg", "cls");
            CsAdsPluginsFlurry.setUserID("u1");
            CsAdsPluginsFlurry.setAge(30);
            CsAdsPluginsFlurry.setLogEnabled(true);
        };
        Func<string> aFlurryLines = () => string.Join("|", Output(aCalls).Split(Environment.NewLine).Where(l => l.StartsWith("Flurry ")));
        // With an empty key none of the nine calls prints anything; after DoFlurryStart each call
        // prints one line, in call order.
        Assert.Equal("", aFlurryLines());
        CsAdsPluginsFlurry.DoFlurryStart("KEY2");
        Assert.Equal("Flurry onEndSession()|Flurry logEvent(plain, False)|Flurry logEvent(timed, True)|Flurry logEvent(with, {level=3}, False)"
            + "|Flurry onPageView()|Flurry onError(e1, msg, cls)|Flurry setUserID(u1)|Flurry setAge(30)|Flurry setLogEnabled(True)", aFlurryLines());
    }
}
