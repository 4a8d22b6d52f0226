using UnityEngine;

public static class GConst {

	/// <summary>
	/// Layout reference size in pixels, portrait.
	/// </summary>
	public const int iScrW = 800 ;
	public const int iScrH = 1280 ;
	public const int iGapW = 10 ;
	public const int iGapH = 10 ;
	
	// 카드는 20장
	public const byte byMaxCard = 20 ;

	// 한번에 보여주는 설명은 3장
	public const byte byMaxSelectCard = 3 ;

	// 최대 생명력은 3
	public const byte byMaxHeart = 3 ;

	// 생명력 회복 capsec
	public const int AddHeartTime = 900 ;

	// 점수가 올라가는 단위
	public const int iConScore = 100 ;

	// 1초마다 올라가는 점수
	public const int iAddScore = 205 ;

	// 오답을 찍었을때 감소되는 점수
	public const int iDecScore = 20 ;
	// 점수 감소때는 한 프레임 당 0.5 감소
	public const float fDecScoreTimeCount = 0.5f ;


	/// <summary>
	/// String keys; any code matching on them must use the same spelling.
	/// </summary>
	public const string sTouch = "Touch" ;
	public const string sNeedHeart = "NeedHeart" ;


}//public static class GConst {
