using UnityEngine;

/// <summary>
/// Moves localPosition linearly from a start point to a goal point over a set time, then stops
/// exactly on the goal.
/// </summary>
public class CMoveObject : MonoBehaviour {

	// 어디로, 얼마만에 갈것인가
	bool m_bStart ;

	public bool isStart{ 		
		get{return m_bStart;}
	}

	double m_MoveTotalTime;
	double m_MoveOldTime ;
	Vector2 m_StartPos = new Vector2(0,0);
	Vector2 m_GoalPos = new Vector2(0,0);

	double m_MoveDistX;
	double m_MoveDistY;

	// Use this for initialization
	void Start () {
	
		// Start runs after Awake, so a SetGoal called before this frame's Start is wiped out.
		ClearAll();

	}//void Start () 

	// Update is called once per frame
	void Update () {

		// 출발여부
		if(!m_bStart){ return ; }

		// 도착 여부
		// 거리를 시간으로 분배하여 이동
		if(Time.time >= m_MoveOldTime + m_MoveTotalTime){ 

			// Snaps to the goal once time is up so the last frame never overshoots or falls short.
			transform.localPosition = 
				new Vector3(m_GoalPos.x ,m_GoalPos.y);
			m_bStart = false ;
			return ; 
		} 

		// Position is start plus per-second speed times elapsed seconds; e.g. start x 0, goal x
		// 100 over 2 s gives 50 per second, so x is 50 after 1 s.
		transform.localPosition = new Vector3(m_StartPos.x+(float)(m_MoveDistX* (Time.time - m_MoveOldTime)),
		                                      m_StartPos.y+(float)(m_MoveDistY* (Time.time - m_MoveOldTime)));
	}//void Update () 

	// 시작 지점, 종료 지점, 시간
	public void SetGoal(Vector2 aStartPos, Vector2 aGoalPos , double aMoveTotalTime){
	
		m_StartPos.x = aStartPos.x;
		m_StartPos.y = aStartPos.y;
		m_GoalPos.x = aGoalPos.x ;
		m_GoalPos.y = aGoalPos.y ;
		m_MoveTotalTime = aMoveTotalTime ;
		
		// Speed is distance per second; a total time of zero makes it infinite or NaN, though the
		// first Update still snaps to the goal.
		m_MoveDistX = (m_GoalPos.x - m_StartPos.x) / m_MoveTotalTime;
		m_MoveDistY = (m_GoalPos.y - m_StartPos.y) / m_MoveTotalTime;
		// Time.time at the call is the zero point for elapsed time, so calling again restarts from
		// the new start.
		m_MoveOldTime = Time.time ;
		m_bStart = true ;
	
	}//public void SetGoal(Vector2 aStartPos, Vector2 aGoalPos , double aMoveTotalTime)

	public void ClearAll(){
	
		// 어디로, 얼마만에 갈것인가
		m_bStart = false ;
		
		m_MoveTotalTime = 0 ;
		m_MoveOldTime = 0 ;
		m_MoveDistX = 0 ;
		m_MoveDistY = 0 ;
		m_StartPos = new Vector2(0,0);
		m_GoalPos = new Vector2(0,0);
		
	}//public void ClearAll(){

}//public class CMoveObject : MonoBehaviour {
