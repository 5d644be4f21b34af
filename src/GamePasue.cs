using UnityEngine;

public class GamePasue : MonoBehaviour {
	public GameObject pause;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void GamePause(){
		pause.SetActive(true);
		// A timeScale of 0 stops deltaTime-driven timers and physics until GameContinue sets it
		// back to 1.
		Time.timeScale=0;
	}
	public void GameContinue(){
		pause.SetActive(false);
		Time.timeScale=1;

	}
}
