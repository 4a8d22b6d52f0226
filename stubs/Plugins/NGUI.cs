// Stand-in for the NGUI plug-in, not NGUI itself: only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName;
}

public class UIPanel : MonoBehaviour
{
    public int depth;
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public void Execute()
    {
        mCallback();
    }
}

public class UIPopupList : MonoBehaviour
{
    /// <summary>
    /// The list whose choice is being reported to onChange.
    /// </summary>
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mSelected;

    public string value
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            mSelected = value;
            UIPopupList old = current;
            current = this;
            foreach (EventDelegate del in onChange) del.Execute();
            current = old;
        }
    }
}

/// <summary>
/// The languages are the columns after KEY in the header of the Resources text "Localization".
/// </summary>
public static class Localization
{
    static string mLanguage;

    public static string[] knownLanguages
    {
        get
        {
            TextAsset asset = Resources.Load<TextAsset>("Localization");
            if (asset == null) return null;
            return asset.text.Split('\n')[0].Trim().Split(',').Skip(1).ToArray();
        }
    }

    public static string language
    {
        get
        {
            string[] known = mLanguage == null ? knownLanguages : null;
            if (known != null) mLanguage = known[0];
            return mLanguage;
        }
        set
        {
            mLanguage = value;
        }
    }
}
