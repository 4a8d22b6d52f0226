using UnityEngine;

// 광고 로드 후 처리
public enum E_AdsAfterLoadDo {
	UnloadTrue = 0,
	UnloadFalse = 1,
}//public enum E_AdsAfterLoadDo {

// 광고 위치
public enum E_AdsPlaceType {
	Bottom = 0,
	Top = 1,
}//public enum E_AdsPlaceType {

/// <summary>
/// The callback's result tells the ad loader what to do once the WWW request finishes.
/// </summary>
public delegate E_AdsAfterLoadDo TFuncOfWWW(WWW tWWW);
