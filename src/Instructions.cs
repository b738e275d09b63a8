/*
 * Steps through tutorial slides with next and back buttons, keeping one slide active at a time.
 * Start records the last index and Init returns to slide 0. NextSlide and LastSlide move by one,
 * hide whichever button would leave the array and refresh the shared illustrations through
 * TestExtras, which depends only on the current index.
 */
using UnityEngine;

public class Instructions : MonoBehaviour
{
    public GameObject nextButton;
    public GameObject lastButton;
    public GameObject coordinateBase;
    public GameObject pieImage;
    public GameObject radius;
    public GameObject trigParent;
    public GameObject smallPie;
    public GameObject turnedPie;
    public GameObject[] slides = new GameObject[10];
    private int slideNo;
    private int maxSlideIndex;
    [SerializeField] private int firstTrigSlidePos = 7;
    [SerializeField] private int trigSlidesNo = 5;
    // Start is called before the first frame update
    void Start()
    {
        maxSlideIndex = slides.Length - 1;
        Debug.Log("Last slide index is: " + maxSlideIndex.ToString());
        Init();
    }
    private void Init()
    {
        slideNo = 0;
        slides[slideNo].SetActive(true);
        nextButton.SetActive(true);
        lastButton.SetActive(false);
        TestExtras();
    }
    public void BackToMenu()
    {
        slides[slideNo].SetActive(false);
        // The trig group covers indices firstTrigSlidePos to firstTrigSlidePos + trigSlidesNo - 1;
        // with the defaults 7 and 5, that is slides 7 to 11.
        if(slideNo > firstTrigSlidePos - 1 && slideNo < firstTrigSlidePos + trigSlidesNo)
        {
            trigParent.SetActive(false);
        }
        Init();
    }
    public void NextSlide()
    {
        lastButton.SetActive(true);
        slides[slideNo].SetActive(false);
        // Requires slideNo below maxSlideIndex, which the hidden next button enforces from the UI.
        slideNo++;
        slides[slideNo].SetActive(true);
        if (slideNo > firstTrigSlidePos - 1 && slideNo < firstTrigSlidePos + trigSlidesNo)
        {
            trigParent.SetActive(true);
        }
        else
        {
            trigParent.SetActive(false);
        }
        if (slideNo == maxSlideIndex)
        {
            nextButton.SetActive(false);
        }
        TestExtras();
    }
    public void LastSlide()
    {
        nextButton.SetActive(true);
        slides[slideNo].SetActive(false);
        // Likewise requires slideNo above 0, kept by hiding the back button on slide 0.
        slideNo--;
        slides[slideNo].SetActive(true);
        if (slideNo > firstTrigSlidePos - 1 && slideNo < firstTrigSlidePos + trigSlidesNo)
        {
            trigParent.SetActive(true);
        }
        else
        {
            trigParent.SetActive(false);
        }
        if (slideNo == 0)
        {
            lastButton.SetActive(false);
        }
        TestExtras();
    }

    private void TestExtras()
    {
        // The coordinate base shows on every slide before the trig section. The other extras each
        // belong to fixed slide indices: 1, 4 and 5 for the pie, 2 for the turned pie, 3 for the
        // small pie, and 6 and 7 for the radius.
        if(slideNo < firstTrigSlidePos)
        {
            coordinateBase.SetActive(true);
        }
        else
        {
            coordinateBase.SetActive(false);
        }
        if(slideNo == 1 || slideNo == 4 || slideNo == 5)
        {
            pieImage.SetActive(true);
        }
        else
        {
            pieImage.SetActive(false);
        }
        if(slideNo == 2)
        {
            turnedPie.SetActive(true);
        }
        else
        {
            turnedPie.SetActive(false);
        }
        if(slideNo == 3)
        {
            smallPie.SetActive(true);
        }
        else
        {
            smallPie.SetActive(false);
        }
        if(slideNo == 6 || slideNo == 7)
        {
            radius.SetActive(true);
        }
        else
        {
            radius.SetActive(false);
        }
    }
}
