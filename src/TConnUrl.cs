/*
 * Holds a pair of link strings, one for Android and one for iOS.
 */
using UnityEngine; 

public struct TConnUrl 
{ 
    public string
    Link_Android; 
    public string 
    Link_iOS; 
    public TConnUrl(string strAndroid , string striOS) 
    { 
        Link_Android = strAndroid; 
        Link_iOS = striOS; 
    } 
} 
