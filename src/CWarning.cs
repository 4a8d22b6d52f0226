using UnityEngine;

public class CWarning : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}//void Start () 
	
	// Update is called once per frame
	void Update () {
	
	}//void Update () 

	// yes 메인으로 이동
	public void gotoMain ()
	{
		// Loads the scene at build index 1 rather than by name.
		Application.LoadLevel(1);	
	}
	
	// no 완전히 종료
	public void QuitGame()
	{
		// Does nothing in the editor; only a built player quits.
		Application.Quit();	
	}	
	
}//public class CWarning : MonoBehaviour {
