/*
 * Checks the card game's scripts through the scene that Program builds: picking and opening cards,
 * faces, movement, the warning and language screens, and the viewport camera. xUnit makes a new
 * instance for each test, so the constructor rebuilds the scene before every test. The assembly
 * attribute runs every test class, this one and the ads tests alike, one at a time, since they
 * share the scene, the console and static settings.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        Program.BuildScene();
    }

    [Fact]
    public void PickRecordsOpensAndEndsTheRound()
    {
        CGameManager m = Program.Manager;
        Program.Card("1").MouseClickDo();
        Program.Card("1").MouseClickDo();
        Program.Card("2").MouseClickDo();
        Assert.Equal(2, m.SelectCardCount);
        // The repeated click on 1 counts only once, and after 1 and 2 the array is {0, 1, 2, 0}.
        // The third pick ends the round: the count returns to 0 with 3 in the last slot, and
        // clicking 3 again starts a new round at 1.
        Assert.Equal(new byte[] { 0, 1, 2, 0 }, m.SelectCard);
        Assert.Same(m.AnimCtrl_Open, Program.Card("2").cAnimator.runtimeAnimatorController);
        Assert.Null(Program.Card("3").cAnimator.runtimeAnimatorController);

        Program.Card("3").MouseClickDo();
        Assert.Equal(0, m.SelectCardCount);
        Assert.Equal(3, m.SelectCard[3]);
        Program.Card("3").MouseClickDo();
        Assert.Equal(1, m.SelectCardCount);
    }

    [Fact]
    public void ClickWithoutManagerIsIgnored()
    {
        GameObject cCard = new GameObject("5");
        cCard.transform.parent = new GameObject("Table").transform;
        Animator cAnimator = cCard.AddComponent<Animator>();
        cCard.AddComponent<UIPanel>();
        CCard c = cCard.AddComponent<CCard>();
        EngineLoop.Frame();
        c.MouseClickDo();
        Assert.Null(cAnimator.runtimeAnimatorController);
    }

    [Fact]
    public void FaceSetsRoleAndBackSprites()
    {
        Program.Do("face 2 Knight Red");
        Transform t = Program.Card("2").transform;
        Assert.Equal("Knight", t.FindChild("Front/Role").GetComponent<UISprite>().spriteName);
        Assert.Equal("Front_Red", t.FindChild("Front").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void MoveIsLinearAndStopsOnTheGoal()
    {
        CCard c = Program.Card("1");
        EngineLoop.Frame();
        c.ActionMove.SetGoal(new Vector2(0, 0), new Vector2(100, 50), 1);
        EngineLoop.Run(0.5f);
        // The wide range absorbs frame timing, and y = x / 2 shows the card moves along the
        // straight line to (100, 50). Depth is 10 while the card moves and 2 once it stops exactly
        // on the goal.
        Assert.InRange(c.transform.localPosition.x, 40, 95);
        Assert.Equal(c.transform.localPosition.x / 2, c.transform.localPosition.y, 0.01f);
        Assert.Equal(10, c.Panel.depth);
        EngineLoop.Run(0.6f);
        Assert.Equal(100, c.transform.localPosition.x);
        Assert.Equal(50, c.transform.localPosition.y);
        Assert.Equal(2, c.Panel.depth);
    }

    [Fact]
    public void WarningLoadsMainOrQuits()
    {
        Application.loadedLevel = 0;
        Application.isQuitting = false;
        Program.Warning.gotoMain();
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(Application.isQuitting);
        Program.Warning.QuitGame();
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void LanguageChoiceSetsLocalization()
    {
        Assert.Equal(new[] { "English", "Korean" }, Program.LanguageList.items);
        Assert.Equal(Localization.language, Program.LanguageList.value);
        Program.Do("language English");
        Assert.Equal("English", Localization.language);
        Program.Do("language Korean");
        Assert.Equal("Korean", Localization.language);
    }

    [Fact]
    public void ViewportRectComesFromTheCorners()
    {
        Screen.SetResolution(800, 600, true);
        Camera cSource = Camera.main;
        cSource.orthographicSize = 300;
        cSource.transform.position = new Vector3(400, 300, 0);
        Program.Do("window 100 500 300 200");
        Rect r = Program.Viewport.camera.rect;
        // Worked: orthographicSize 300 at (400, 300) makes world units equal pixels on an 800 by
        // 600 screen. Corners (100, 500) and (300, 200) then give x 100/800 = 0.125, y 200/600 ≈
        // 0.333, width 200/800 = 0.25 and height 300/600 = 0.5.
        Assert.Equal(new[] { 0.125f, 0.333f, 0.25f, 0.5f }, new[] { r.x, (float)Math.Round(r.y, 3), r.width, r.height });
        Assert.Equal(0.5f, Program.Viewport.camera.orthographicSize);
    }
}
