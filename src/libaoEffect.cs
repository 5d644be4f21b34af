using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Makes a UI element wobble around z once per two-second cycle. Start sets z to −180. For the
/// first second nothing moves. Between 1 and 2 seconds it eases toward 205 or 155, flipping
/// direction past 200 or 160. At 2 seconds, time and angle reset.
/// </summary>
public class libaoEffect : MonoBehaviour {
    public RectTransform libao;
    public bool left;
    private float time;
	// Use this for initialization
	void Start () {
        libao.localEulerAngles = new Vector3(0, 0, -180f);
	}
	
	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        if (time >1)
         {
            if (left == true)
            {

                // A factor of 20 × deltaTime closes about a third of the gap per frame at 60 fps.
                // localEulerAngles reads back in 0–360, so −180 returns as 180, inside the 160–200
                // band.
                libao.localEulerAngles = Vector3.Lerp(libao.localEulerAngles, new Vector3(0, 0, 205f), 20 * Time.deltaTime);
            }else if (left == false)
            {
                libao.localEulerAngles = Vector3.Lerp(libao.localEulerAngles, new Vector3(0, 0, 155), 20 * Time.deltaTime);
            }
            if (libao.localEulerAngles.z > 200) { left = false; }
            if (libao.localEulerAngles.z < 160) { left = true; }
            if (time > 2) { time = 0; libao.localEulerAngles = new Vector3(0, 0, -180); }
        }
	}
}
