/*
 * Counts frame time and, once past three seconds, loads the main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class health : MonoBehaviour {
	private float time;
    void Start () {
		
	}
	void Update () {
		time+=Time.deltaTime;
		if(time>3f){
			SceneManager.LoadScene("main");
		}
		
	}
		
}
