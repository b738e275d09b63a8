/*
 * Eases the camera's solid-colour background toward a target colour every frame. Other scripts
 * pick the target by mode number or switch it to a fixed grey.
 */
using UnityEngine;

public class CamColour : MonoBehaviour
{
    public Color colour1;
    public Color colour2;
    public Color colour3;
    public Color colour4;
    public Color colour5;
    public Color colour6;
    public Color colour7;
    public float lerpSpeed = 0.05f;
    private Color targetCol;
    public Camera cam;
    // Start is called before the first frame update
    void Start()
    {
        cam = GetComponent<Camera>();
        cam.clearFlags = CameraClearFlags.SolidColor;
        targetCol = colour1;
        
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame closes lerpSpeed of the remaining gap. At 0.05, about 36% of the original
        // difference is left after 20 frames, so the change is smooth and tied to frame rate.
        cam.backgroundColor = Color.Lerp(cam.backgroundColor, targetCol, lerpSpeed);
    }

    public void SetColour(int mode)
    {
        // Mode 1 maps to colour3 and mode 2 to colour2. Any value outside 0 to 6 keeps the
        // previous target.
        if (mode == 0)
        {
           targetCol = colour1;
        }
        else if(mode == 1)
        {
           targetCol = colour3;
        }
        else if(mode == 2)
        {
            targetCol = colour2;
        }
        else if(mode == 3)
        {
            targetCol = colour4;
        }
        else if(mode == 4)
        {
            targetCol = colour5;
        }
        else if(mode == 5)
        {
            targetCol = colour6;
        }
        else if(mode == 6)
        {
            targetCol = colour7;
        }
        Debug.Log("Mode is: " + mode.ToString() + ". The colour is: " + targetCol.ToString());
    }
    public void Grey()
    {
        targetCol = new Color(0.375f, 0.375f, 0.375f, 0.0f);
    }
}
