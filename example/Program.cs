// The start: the host's part and no more. It builds what the game's scenes would hold, then takes
// one host event a line from standard input, runs the frames and prints what a player would see.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// These fields hold the components that BuildScene creates, so that Do and Print can reach
    /// them after the scene is built.
    /// </summary>
    public static CsAdsPressScript Banner;
    public static CGameManager Manager;
    public static CWarning Warning;
    public static UIPopupList LanguageList;
    public static UIViewport Viewport;
    /// <summary>
    /// The cards are children of the table named "1" to "4", and Card and Print find them by those
    /// names.
    /// </summary>
    const int CardCount = 4;

    /// <summary>
    /// The child starts at its parent's origin and keeps its local values, because setting the
    /// parent does not move it.
    /// </summary>
    static GameObject Child(GameObject cParent, string strName)
    {
        GameObject cChild = new GameObject(strName);
        cChild.transform.parent = cParent.transform;
        return cChild;
    }

    public static void BuildScene()
    {
        // Clearing first destroys any earlier scene, so a second BuildScene does not leave old
        // objects that GameObject.Find or the frame loop would still reach.
        EngineLoop.Clear();
        Screen.SetResolution(GConst.iScrW, GConst.iScrH, true);

        // The ads camera, its banner and the blank default picture.
        GameObject cAdsCamera = new GameObject(gGALNOLORAdSystem.C_AdMainCamObjName);
        cAdsCamera.AddComponent<Camera>();
        cAdsCamera.transform.position = new Vector3(30000, 30000, 0);
        GameObject cBanner = Child(cAdsCamera, "Banner");
        Sprite cDefault = Sprite.Create(new Texture2D(384, 60), new Rect(0, 0, 384, 60), new Vector2(0.5f, 0.5f));
        cDefault.name = CsAdsPressScript.C_DefaultSpriteName;
        cBanner.AddComponent<SpriteRenderer>().sprite = cDefault;
        // The script is added last because AddComponent runs Awake at once on an active object, so
        // the renderer and its default sprite already exist when Awake runs.
        Banner = cBanner.AddComponent<CsAdsPressScript>();

        // The card table.
        GameObject cTable = new GameObject("GameManager");
        Manager = cTable.AddComponent<CGameManager>();
        // The controller is named so that Print can show it by name whenever a card's animator
        // holds it.
        Manager.AnimCtrl_Open = new RuntimeAnimatorController { name = "Open" };
        // Cards 1 to 4 sit at x 0, 200, 400 and 600; for example, card 3 sits at (3 - 1) * 200 =
        // 400.
        for (int i = 1; i <= CardCount; i++)
        {
            GameObject cCard = Child(cTable, i.ToString());
            cCard.transform.localPosition = new Vector3((i - 1) * 200, 0);
            cCard.AddComponent<Animator>();
            cCard.AddComponent<UIPanel>();
            GameObject cFront = Child(cCard, "Front");
            cFront.AddComponent<UISprite>();
            Child(cFront, "Role").AddComponent<UISprite>();
            // CCard is added after its Animator, UIPanel and the Front and Role sprites, because
            // its Awake runs inside AddComponent and finds only what exists by then.
            cCard.AddComponent<CCard>();
        }

        Warning = new GameObject("Warning").AddComponent<CWarning>();
        GameObject cLanguage = new GameObject("Language");
        LanguageList = cLanguage.AddComponent<UIPopupList>();
        cLanguage.AddComponent<LanguageSelection>();

        // The UI camera shows the screen's pixels as world units; the viewport camera clips to two
        // corners.
        GameObject cMainCamera = new GameObject("Main Camera");
        cMainCamera.tag = "MainCamera";
        // With half the screen height as orthographic size and the camera centred on the screen,
        // one world unit is one pixel and the world origin is the bottom-left corner.
        cMainCamera.AddComponent<Camera>().orthographicSize = GConst.iScrH / 2;
        cMainCamera.transform.position = new Vector3(GConst.iScrW / 2, GConst.iScrH / 2, 0);
        GameObject cViewCamera = new GameObject("Viewport Camera");
        cViewCamera.AddComponent<Camera>();
        Viewport = cViewCamera.AddComponent<UIViewport>();
        Viewport.topLeft = Child(cViewCamera, "TopLeft").transform;
        Viewport.bottomRight = Child(cViewCamera, "BottomRight").transform;
        // Together with the next line, the two corners cover the whole screen: top-left (0, H) and
        // bottom-right (W, 0).
        Viewport.topLeft.position = new Vector3(0, GConst.iScrH);
        Viewport.bottomRight.position = new Vector3(GConst.iScrW, 0);
        // One frame runs every behaviour's Start and first Update before the first Print.
        EngineLoop.Frame();
    }

    /// <summary>
    /// For an unknown name, FindChild gives null and GetComponent throws, which Main reports as a
    /// bad event.
    /// </summary>
    public static CCard Card(string strName)
    {
        return Manager.transform.FindChild(strName).GetComponent<CCard>();
    }

    static float F(string strValue)
    {
        // The invariant culture makes "1.5" parse the same way whatever the machine's locale.
        return float.Parse(strValue, CultureInfo.InvariantCulture);
    }

    public static void Do(string strLine)
    {
        // A missing argument throws IndexOutOfRangeException, which Main catches, so the line has
        // no effect beyond its message.
        string[] p = strLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0)
        {
            return;
        }
        switch (p[0])
        {
            case "init": gGALNOLORAdSystem.Initialize(p[1]); break;
            case "wait": break;
            // The touch has phase Began and lasts only the next frame, because EndFrame clears it.
            case "tap": Input.Press(new Vector2(F(p[1]), F(p[2])), true); break;
            case "hide": gGALNOLORAdSystem.DoHide(); break;
            case "show": gGALNOLORAdSystem.DoShow(); break;
            // The place name is matched to E_AdsPlaceType without regard to case.
            case "place": gGALNOLORAdSystem.ChangePlace((E_AdsPlaceType)Enum.Parse(typeof(E_AdsPlaceType), p[1], true)); break;
            case "screen": Screen.SetResolution(int.Parse(p[1]), int.Parse(p[2]), true); break;
            case "pick": Card(p[1]).MouseClickDo(); break;
            case "face": Card(p[1]).RoleName = p[2]; Card(p[1]).BackName = p[3]; break;
            case "move": Card(p[1]).ActionMove.SetGoal(Card(p[1]).transform.localPosition, new Vector2(F(p[2]), F(p[3])), F(p[4])); break;
            // "yes" calls gotoMain; any other word calls QuitGame.
            case "warning": if (p[1] == "yes") Warning.gotoMain(); else Warning.QuitGame(); break;
            case "language": LanguageList.value = p[1]; break;
            case "window":
                Viewport.topLeft.position = new Vector3(F(p[1]), F(p[2]));
                Viewport.bottomRight.position = new Vector3(F(p[3]), F(p[4]));
                break;
            case "flurry": CsAdsPluginsFlurry.logEvent(p[1]); break;
            // An unknown event returns here, so no frames run and nothing is printed.
            default: Console.WriteLine("unknown event: " + p[0]); return;
        }
        // "wait" runs frames for its given seconds; every other event runs frames for 0.1 s of
        // real time.
        EngineLoop.Run(p[0] == "wait" ? F(p[1]) : 0.1f);
        Print();
    }

    static void Print()
    {
        Transform cBanner = Banner.transform;
        Console.WriteLine("banner: " + (Banner.Visible ? "shown " : "hidden ") + (Banner.MainSprite == null ? "-" : Banner.MainSprite.name)
            + " at " + cBanner.localPosition + " scale " + cBanner.localScale.x.ToString("0.###"));
        for (int i = 1; i <= CardCount; i++)
        {
            CCard c = Card(i.ToString());
            RuntimeAnimatorController cAnim = c.cAnimator.runtimeAnimatorController;
            Console.WriteLine("card " + c.name + ": role " + c.RoleName + ", back " + c.BackName + ", at " + c.transform.localPosition
                + ", depth " + c.Panel.depth + ", anim " + (cAnim == null ? "-" : cAnim.name));
        }
        // Skip(1) drops slot 0, which stays unused, so only the pick slots are listed.
        Console.WriteLine("picks: " + Manager.SelectCardCount + " [" + string.Join(",", Manager.SelectCard.Skip(1)) + "]");
        Console.WriteLine("language: " + Localization.language + " of " + string.Join(",", LanguageList.items));
        Console.WriteLine("viewport: " + Viewport.camera.rect + " size " + Viewport.camera.orthographicSize);
    }

    public static void Main()
    {
        BuildScene();
        Print();
        string strLine;
        // Reading stops at the end of input, or once Application.Quit has set isQuitting.
        while (!Application.isQuitting && (strLine = Console.ReadLine()) != null)
        {
            try
            {
                // Each bad line is reported and the loop goes on; exceptions thrown inside a
                // behaviour's Update are logged by Send instead and never reach this catch.
                Do(strLine);
            }
            catch (Exception ex)
            {
                Console.WriteLine("bad event '" + strLine + "': " + ex.Message);
            }
        }
    }
}
