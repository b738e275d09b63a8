/*
 * Hands CamColour a random mode every few physics steps until playing is set.
 */
using UnityEngine;

public class ColourChange : MonoBehaviour
{
    public CamColour camColour;
    public int period;
    public int maxVariance;
    private int i;
    private int variance;
    [HideInInspector]public bool playing;
    // Start is called before the first frame update
    void Start()
    {
        playing = false;
        i = 0;
        variance = Random.Range(0, maxVariance);
    }

    void FixedUpdate()
    {
        if(i + variance == period && !playing)
        {
            Debug.Log("New colour");
            // Random.Range with ints excludes the upper bound, giving 0 to 7. SetColour has no
            // case for 7, so that draw keeps the current colour.
            camColour.SetColour(Random.Range(0, 8));
            i = 0;
            variance = Random.Range(0, maxVariance);
        }
        i++;
    }
}
