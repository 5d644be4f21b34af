/*
 * Runs the change from start menu to play. Start saves the layer rotation speed in anglarspeed and
 * sets laycreat.anglarSpeed to zero, so the column can't turn while the menu is up. Gamestart
 * restores that speed, shows the tutorial and score, and sets gamecanpause. Before play, Escape
 * leaves through the Android activity; after it, Escape opens the pause panel. GameLevelStar
 * clears the existing layers and switches to the second manager object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Sceneschange : MonoBehaviour {
    public GameObject BeginUI;//父类
    public bollMove bollMove;
    public laycreat laycreat;
    public GameObject jiaoxue;
    public GameObject score;
    public GameObject quit;
    private float anglarspeed;
    public GameObject gamemannerge;
    public GameObject gamemannerge2;
    public GameObject boll;
    public GameObject gaizi;
    private bool gamecanpause;
    public GameObject gamepause;

    // Use this for initialization
    void Start () {
        bollMove.score = 0;
        // The speed has to be read before it is zeroed, or Gamestart would restore 0 and the
        // column would stay locked.
        anglarspeed = laycreat.anglarSpeed;
        laycreat.anglarSpeed = 0;
        jiaoxue.SetActive(false);
        score.SetActive(false);
        bollMove.bollAudio.volume = 0.2f;
        gamemannerge.SetActive(true);

        gamecanpause = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!gamecanpause)
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject javaObj = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                // Until Gamestart has set gamecanpause, the back key calls the activity's "exits"
                // method instead of pausing.
                javaObj.Call<string>("exits");
            }
            else if (gamecanpause)
            {
                gamepause.SetActive(true);
            }
        }
    }
    public void Gamestart()
    {
        bollMove.score = 0;
        BeginUI.SetActive(false);
        laycreat.anglarSpeed = anglarspeed;
        jiaoxue.SetActive(true);
        score.SetActive(true);
        bollMove.bollAudio.volume = 1;
        gamecanpause = true;
    }
    public void GameLevelStar()
    {
        gamemannerge.SetActive(false);
        // The array holds this object's own Transform and those of its active descendants, and
        // only the ones tagged lay are destroyed.
        Transform[] all = GetComponentsInChildren<Transform>();//获得子类组件;  与获爸爸组件的区别一个是in一个是in parent;
        foreach (Transform item in all)
        {
            if (item.gameObject.tag == "lay")
            {
                Destroy(item.gameObject);//可以销毁物体;所以可以与setActtive(false)转换了
            }

        }
        gamemannerge2.SetActive(true);
        // Gamestart runs after the second manager is active, so the score reset and the restored
        // speed also apply in the new mode.
        Gamestart();
        bollMove.CubeFly();
        gamecanpause = true;
    }
    public void Gamequit() {
        Application.Quit();
    }
    public void GameBegin() {
        SceneManager.LoadScene("main");
        // LoadScene takes effect at the end of the frame, so this line still runs, and because the
        // time scale is global it carries into the reloaded scene.
        Time.timeScale = 1;
    }
    public void BuYongLe() {
        quit.SetActive(false);
    }
}
