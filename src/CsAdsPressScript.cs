/*
 * Shows an ad sprite on an object whose parent holds the camera, scales it to fit the view, pins
 * it to the top or bottom edge, and reports clicks. Awake finds the parent camera and ensures a
 * SpriteRenderer exists. Every change of sprite, visibility or camera aspect runs
 * DoOnPicChangeAbout, which rescales, rebuilds the collider for the new bounds, then repositions.
 * Update checks each frame for a press inside the collider, calling
 * gGALNOLORAdSystem.OnClickAdPic, and reruns layout when the aspect changes. Without a parent
 * camera, layout and visibility do nothing.
 */
using System;
using UnityEngine;

/******************************************* 
 * CsAdsPressScript 
 * 
 ******************************************/ 
public class CsAdsPressScript : MonoBehaviour 
{ 
    //-------------------- 
    public const string 
        C_DefaultSpriteName = "Default_384x60"; 

    //-------------------- 
    private enum E_DetectType : int 
    { 
        None = 0, 
        /// <summary>
        /// Set when a touch begins this frame; takes precedence over a mouse release in the same
        /// frame.
        /// </summary>
        Touched, 
        MouseUp, 
    } 

    //-------------------- 
    private BoxCollider2D 
        m_cCllider = null; 

    private SpriteRenderer 
        m_cRender = null; 

    private Camera 
        m_cParentCamera = null; 

    //--------------- 
    private E_DetectType 
        m_eDetType = E_DetectType.None; 

    private Vector3 
        m_v3Pos = Vector3.zero; 

    private Vector2 
        m_v2Pos = Vector2.zero; 

    /// <summary>
    /// Aspect recorded by the last successful resize; it stays 0 until a sprite and camera exist,
    /// so layout reruns every frame until then.
    /// </summary>
    private float 
        m_fLastSetAspect = 0.0f; 

    //-------------------- 
    private E_AdsPlaceType 
        m_eShowPlaceType; 

    //-------------------- 
    protected Camera 
        MyCamera 
    { 
        get 
        { 
            return m_cParentCamera; 
        } 
        private set 
        { 
            m_cParentCamera = value; 
        } 
    } 

    //-------------------- 
    protected SpriteRenderer 
        AdRenderer 
    { 
        get 
        { 
            return m_cRender; 
        } 
        private set 
        { 
            m_cRender = value; 
        } 
    } 

    //-------------------- 
    protected BoxCollider2D 
        BtnCollider 
    { 
        get 
        { 
            return m_cCllider; 
        } 
        private set 
        { 
            m_cCllider = value; 
        } 
    } 

    //-------------------- 
    protected float 
        LastAscept 
    { 
        get 
        { 
            return m_fLastSetAspect; 
        } 
        private set 
        { 
            m_fLastSetAspect = value; 
        } 
    } 

    //-------------------- 
    public E_AdsPlaceType 
        ShowPlaceType 
    { 
        get 
        { 
            return m_eShowPlaceType; 
        } 
        set 
        { 
            // Repositions only on an actual change, so assigning the current value does nothing.
            if (m_eShowPlaceType != value) 
            { 
                m_eShowPlaceType = value; 
                SetPicPosYToSide(); 
            } 
        } 
    } 

    //-------------------- 
    void Awake() 
    { 
        GameObject tParent = null; 
        if (gameObject.transform.parent != null) 
        { 
            tParent = gameObject.transform.parent.gameObject; 
        } 
        if (tParent != null) 
        { 
            // Keeping the parent alive across scene loads keeps the camera and the ad with it.
            DontDestroyOnLoad(tParent); 
            // The camera is expected on the direct parent; if absent, most methods return early.
            MyCamera = tParent.GetComponent<Camera>(); 
        } 

        AdRenderer = gameObject.GetComponent<SpriteRenderer>(); 
        if (AdRenderer == null) 
        { 
            // Guarantees a renderer so later sprite assignments always have a target.
            AdRenderer = gameObject.AddComponent<SpriteRenderer>(); 
        } 
    } 

    //-------------------- 
    void Start() 
    { 
        DoOnPicChangeAbout(); 
    } 

    //-------------------- 
    void ResizeSpriteToScreen() 
    { 
        try 
        { 
            if(MyCamera == null || AdRenderer == null || AdRenderer.sprite == null ) 
            { 
                return; 
            } 
            var width = AdRenderer.sprite.bounds.size.x; 
            var height = AdRenderer.sprite.bounds.size.y; 

            // An orthographic view is twice orthographicSize tall; example size 5 gives height 10.
            var screenHeight = MyCamera.orthographicSize * 2.0f; 
            var screenWidth = screenHeight * MyCamera.aspect; 
            // In landscape the width is taken as height divided by aspect, e.g. size 5 and aspect
            // 2 give width 5, not 20.
            if (MyCamera.aspect > 1) screenWidth = screenHeight / MyCamera.aspect; 
            var widthScale = screenWidth / width; 
            var heightScale = screenHeight / height; 
            // Uses the smaller scale so the sprite fits both ways; example sprite 4x1 in a 5x10
            // view gives scales 1.25 and 10, so 1.25.
            float scale = widthScale > heightScale ? heightScale : widthScale; 

            gameObject.transform.localScale = new Vector3(scale, scale, 1); 
            // Recorded only after a successful resize, which is what the per-frame aspect check
            // compares against.
            LastAscept = MyCamera.aspect; 
        } 
        catch (Exception ex) 
        { 
            gGALNOLORAdSystem.LogAdError("ResizeSpriteToScreen() Err!", ex); 
        } 
    } 

    //-------------------- 
    void ReCreateCollider2D() 
    { 
        try 
        { 
            BtnCollider = gameObject.GetComponent<BoxCollider2D>(); 
            if (BtnCollider != null) 
            { 
                // Removed immediately so the new collider is the only one and is sized to the
                // current, already scaled sprite.
                DestroyImmediate(BtnCollider); 
            } 
            BtnCollider = gameObject.AddComponent<BoxCollider2D>(); 
        } 
        catch (Exception ex) 
        { 
            gGALNOLORAdSystem.LogAdError("ReCreateCollider2D() Err!", ex); 
        } 
    } 

    //-------------------- 
    void SetPicPosYToSide() 
    { 
        try 
        { 
            if (MyCamera == null || AdRenderer == null) 
            { 
                return; 
            } 
            // Top edge: camera y plus half the view height minus half the sprite height; example
            // camera y 0, size 5, sprite height 1 gives y 4.5.
            gameObject.transform.position = new Vector3 
                ( 
                MyCamera.transform.position.x, 
                MyCamera.transform.position.y + MyCamera.orthographicSize - AdRenderer.bounds.size.y / 2, 
                MyCamera.transform.position.z 
                ); 

            // Because the object is a child of the camera, negating its local y mirrors the top
            // position to the bottom, e.g. 4.5 becomes -4.5.
            if (ShowPlaceType == E_AdsPlaceType.Bottom) 
            {
                gameObject.transform.localPosition = new Vector3 
                    ( 
                    gameObject.transform.localPosition.x, 
                    -gameObject.transform.localPosition.y, 
                    gameObject.transform.localPosition.z 
                    ); 
            } 
        } 
        catch (Exception ex) 
        { 
            gGALNOLORAdSystem.LogAdError("SetPicPosYToSide() Err!", ex); 
        } 
    } 

    //-------------------- 
    void DoOnPicChangeAbout() 
    { 
        ResizeSpriteToScreen(); 
        ReCreateCollider2D(); 
        SetPicPosYToSide(); 
    } 

    //-------------------- 
    void DetectTouched() 
    { 
        try 
        { 
            // Reset every frame so a press is handled only in the frame it happens.
            m_eDetType = E_DetectType.None; 
            if (Input.GetMouseButtonUp(0))
            { 
                m_v3Pos = MyCamera.ScreenToWorldPoint(Input.mousePosition); 
                m_eDetType = E_DetectType.MouseUp; 
            } 
            // Checked after the mouse, so a starting touch overrides a mouse release in the same
            // frame.
            if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) 
            { 
                m_v3Pos = MyCamera.ScreenToWorldPoint(Input.GetTouch(0).position); 
                m_eDetType = E_DetectType.Touched; 
            } 
            if (m_eDetType != E_DetectType.None) 
            { 
                m_v2Pos = new Vector2(m_v3Pos.x, m_v3Pos.y); 
                // OverlapPoint returns one collider at the point; the click counts only if that
                // collider is this button's.
                if (BtnCollider == Physics2D.OverlapPoint(m_v2Pos)) 
                { 
                    gGALNOLORAdSystem.OnClickAdPic(); 
                } 
            } 
        } 
        catch (Exception ex) 
        { 
            gGALNOLORAdSystem.LogAdError("DetectTouched() Err!", ex); 
        } 
    } 

    //-------------------- 
    void UpdateCheckAsceptChange() 
    { 
        if (MyCamera == null) 
        { 
            return; 
        } 
        // Exact float comparison, so any aspect change, such as a rotation, reruns the full
        // layout.
        if (MyCamera.aspect != LastAscept) 
        { 
            DoOnPicChangeAbout(); 
        } 
    } 

    //-------------------- 
    void Update() 
    { 
        // Click detection runs before the aspect check, so it uses the layout from the previous
        // frame.
        DetectTouched(); 
        UpdateCheckAsceptChange(); 
    } 

    //-------------------- 
    public Sprite MainSprite 
    { 
        get 
        { 
            if (AdRenderer == null) 
            { 
                return null; 
            } 
            return AdRenderer.sprite; 
        } 
    } 

    //-------------------- 
    public bool Visible 
    { 
        get 
        { 
            if (MyCamera != null && AdRenderer != null) 
            { 
                // Visible only when the camera object and renderer object are active and a sprite
                // is set.
                return MyCamera.gameObject.activeSelf && AdRenderer.gameObject.activeSelf && AdRenderer.sprite != null; 
            } 
            return false; 
        } 
        set 
        { 
            if (MyCamera == null) 
            { 
                return; 
            } 
            // Acts only on a change; showing again reruns layout because the aspect may have
            // changed while hidden.
            if (MyCamera.gameObject.activeSelf != value) 
            { 
                MyCamera.gameObject.SetActive(value); 
                if (value) 
                { 
                        DoOnPicChangeAbout(); 
                } 
            } 
        } 
    } 

    //-------------------- 
    public void SetNewPic(Sprite tNewSprite) 
    { 
        try 
        { 
            if (AdRenderer == null) 
            { 
                return; 
            } 
            // A null sprite is accepted; the resize then returns early and LastAscept is left as
            // it was.
            AdRenderer.sprite = tNewSprite; 
            DoOnPicChangeAbout(); 
        } 
        catch (Exception ex) 
        { 
            gGALNOLORAdSystem.LogAdError("SetNewPic() Err!", ex); 
        } 
    } 
} 
