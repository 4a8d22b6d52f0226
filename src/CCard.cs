/*
 * Represents one clickable card: clicks are recorded in the parent CGameManager's selection
 * arrays, and the card shows animations by swapping its animator controller. Start must run first,
 * since it fetches the manager and adds the CMoveObject that Update reads to keep a moving card
 * drawn on top.
 */
using UnityEngine;

public class CCard : MonoBehaviour {
	private CGameManager mGameManager;
	private Animator m_animator;
	private UISprite m_SpriteRole,m_SpriteBack;
	public CMoveObject ActionMove;
	private UIPanel m_Panel;
	public UISprite SpriteRole
	{
		get{
			if(m_SpriteRole == null){
				Transform mTransform = transform.FindChild ("Front/Role");
				if(mTransform != null){
					m_SpriteRole = mTransform.GetComponent<UISprite>();
				}
			}
			return m_SpriteRole;
		}
	}
	public UISprite SpriteBack
	{
		get{
			if(m_SpriteBack == null){
				Transform mTransform = transform.FindChild ("Front");
				if(mTransform != null){
					m_SpriteBack = mTransform.GetComponent<UISprite>();
				}
			}
			return m_SpriteBack;
		}
	}
	public Animator cAnimator
	{
		get{
			return m_animator;
		}
	}
	public UIPanel Panel
	{
		get{
			if(m_Panel == null){
				m_Panel = gameObject.GetComponent<UIPanel>();
			}
			return m_Panel;
		}
		set{
			m_Panel = value;
		}
	}
	// Use this for initialization
	void Start () {
		mGameManager = transform.parent.GetComponent<CGameManager> ();
		m_animator = gameObject.GetComponent<Animator>();
		transform.localScale = new Vector3(1,1,1);
		ActionMove = gameObject.AddComponent<CMoveObject>();
       }
	// Update is called once per frame
	void Update () {
		// Depth 10 draws the card above resting cards at depth 2 while its move runs.
		if (ActionMove.isStart) {
			Panel.depth = 10;
		} else {
			Panel.depth = 2;
		}
	}
	public void MouseClickDo()
	{
		if(mGameManager != null && mGameManager.SelectCardCount < mGameManager.SelectCardLimit){
			// Selections are stored from index 1, since the count rises before the store; a
			// repeated click on the card just recorded (count 1, SelectCard[1] equals this name)
			// is ignored. The object name must parse as a byte.
			if(mGameManager.SelectCardCount > 0 && mGameManager.SelectCard[mGameManager.SelectCardCount] == byte.Parse(name)){
				return;
			}
			mGameManager.SelectCardCount += 1;
			PlayAnim(mGameManager.AnimCtrl_Open);
			mGameManager.SelectCard[mGameManager.SelectCardCount] = byte.Parse(name);
			mGameManager.AfterSelectCard();
		}
	}
	
	public void PlayAnim(RuntimeAnimatorController cAnimCtrl){
		if (m_animator != null) {
			m_animator.runtimeAnimatorController = cAnimCtrl;
		}
	}
	public string RoleName{	get{return SpriteRole.spriteName;}set{SpriteRole.spriteName = value;}}
	public string BackName{	get{return SpriteBack.spriteName;}set{SpriteBack.spriteName = "Front_" + value;}}
}
