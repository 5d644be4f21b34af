using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes a UI element pulse by shrinking and growing its sizeDelta every frame, with small
/// recording the current direction.
/// </summary>
public class TextEffect : MonoBehaviour {
    public RectTransform text;
    public float changespeed;
    private bool small;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        RectTransformChange();
	}

    public void RectTransformChange()
    {
        Vector2 size = text.sizeDelta;
        // The width shrinks while above 100 until it reaches 150, then grows until 230. For
        // example, with changespeed 1000 at 60 fps, each frame changes the width by 0.05 × 1/60 ×
        // 1000 ≈ 0.83.
        if (size.x >100 && !small)
        {
            text.sizeDelta -= new Vector2(0.05f, 0.05f) * Time.deltaTime * changespeed;
          if(text.sizeDelta.x <= 150)
            {
                small = true;
            }
        }
        else if(text.sizeDelta.x < 231 && small)
        {

            text.sizeDelta += new Vector2(0.05f, 0.05f) * Time.deltaTime * changespeed;
           
            if (text.sizeDelta.x >= 230)
            {
                small = false;
            }
        }
    }
}
