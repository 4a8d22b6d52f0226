using UnityEngine;

public class CGameManager : MonoBehaviour {
	// 이번 판에 고른 카드 수
	public int SelectCardCount;
	public int SelectCardLimit = GConst.byMaxSelectCard;
	// CCard fills slots 1..SelectCardLimit; slot 0 stays unused.
	public byte[] SelectCard = new byte[GConst.byMaxSelectCard + 1];
	// Set in the inspector: the animation a picked card plays.
	public RuntimeAnimatorController AnimCtrl_Open;

	public void AfterSelectCard(){
		// Once the limit is reached the round ends and picking starts over.
		if(SelectCardCount >= SelectCardLimit){
			SelectCardCount = 0;
		}
	}
}//public class CGameManager : MonoBehaviour {
