/*
 * Connects UI purchase buttons to the Android activity and sends a result string back into game
 * objects. Each button method calls the current activity's "buy" method with its own code (1, 2 or
 * 0). buyballsuccess takes a string and runs the matching bollMove or bollMatrielChange action.
 */
using UnityEngine;

public class PayAD : MonoBehaviour {
    public bollMove bollmove;
    public bollMatrielChange bollMatrielChange;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
   
  public void GiftBuyfirst()
    {
        // Gets the running Android activity through UnityPlayer's static currentActivity field, so
        // this works only in an Android build.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject javaObj = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        javaObj.Call<string>("buy",1); 
    }

    public void GiftBuysecond()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject javaObj = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        javaObj.Call<string>("buy", 2);
    }
    public void GameRelife()
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject javaObj = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        javaObj.Call<string>("buy", 0);
    }
    /// <summary>
    /// The three checks are independent, so an unmatched string does nothing, and a null s throws
    /// on the first Equals call.
    /// </summary>
    public void buyballsuccess(string s)
    {
        if (s.Equals("fh"))
        {       
            bollmove.GameRelife();          
        }
        if (s=="szpf")
        {
            bollMatrielChange.GiftFirstBuyConfirm();
        }
        if (s.Equals("lzpf"))
        {
            bollMatrielChange.GiftSecondConfirm();
        }
    }
}
