/*
 * Opens and closes the help overlay, stopping the rotator while it shows and showing only the
 * slide for the spawner's mode.
 */
using UnityEngine;

public class Help : MonoBehaviour
{
    public Spawner spawner;
    public Rotator rotator;
    public GameObject helpCanvas;
    public GameObject degree;
    public GameObject percent;
    public GameObject radian;
    public GameObject trig;
    public void DisplayHelp()
    {
        helpCanvas.SetActive(true);
        SetAccordingSlides(true);
        rotator.stopRot = true;
    }
    public void DisableHelp()
    {
        rotator.stopRot = false;
        SetAccordingSlides(false);
        helpCanvas.SetActive(false);
    }
    private void SetAccordingSlides(bool onOff)
    {
        // Modes 0, 1 and 2 each have their own slide, and every other value shares the trig slide.
        if (spawner.mode == 0)
        {
            degree.SetActive(onOff);
        }
        else if (spawner.mode == 1)
        {
            percent.SetActive(onOff);
        }
        else if (spawner.mode == 2)
        {
            radian.SetActive(onOff);
        }
        else
        {
            trig.SetActive(onOff);
        }
    }
}
