/*
 * Drives each round of play. Start sizes the pie, asks the spawner for the first task and decides
 * whether the sine and cosine waves show. Each hit, from the Hit button in Update or from Cut,
 * compares the rotator's angle with the target and, in trig modes, with its equivalent angle. A
 * hit then either ends the game or scores, shrinks the pie by the error and sets the next task.
 * Every fifth point pauses rotation to review that level's five answers until NextLevel resumes.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public Spawner spawn;
    public Rotator rt;
    public SinCosAnimator sCA;
    public CamColour camColour;
    public GameStats gameStats;
    public Traveller traveller;
    public Audio audio;
    public Canvas pieCanvas;
    public Text score;
    public Text levelChangeHeader;
    public GameObject pieObject;
    public GameObject player;
    public GameObject playerSprite;
    public GameObject feedbackCanvas;
    public GameObject fbPerfect;
    public GameObject fbExcellent;
    public GameObject fbGood;
    public GameObject fbOkay;
    public GameObject fbOuch;
    public GameObject fbGameOver;
    public GameObject grid;
    public GameObject sin;
    public GameObject cos;
    public GameObject correctAnglePieObject;
    public GameObject levelChangeCanvas;
    public GameObject pieParent;
    public GameObject markerParent;
    /// <summary>
    /// Ring buffer of pie copies indexed by points % levelLength. The five hits of a level fill
    /// slots 0 to 4 before LevelChange reads them all.
    /// </summary>
    private GameObject[] lastLevelsPies;
    public Text[] lastLevelsTasksText = new Text[5];
    public GameObject[] markers = new GameObject[5];
    private GameObject pieObjectClone;
    /// <summary>
    /// A second marker per slot for the alternative angle, or null when that answer had none.
    /// </summary>
    private GameObject[] markerClone;
    private Image pie;
    private Image correctAnglePie;
    private int points;
    private int difficulty;
    private float targetAngle;
    /// <summary>
    /// Set to -1 when the task has no second equivalent angle.
    /// </summary>
    private float alternativeTargetAngle;
    private float pieRadius;
    /// <summary>
    /// The pie's current z rotation in degrees, carried from one SpawnNewPie into the next
    /// direction calculation.
    /// </summary>
    private float rotAngle;
    private float angleDif;
    private float originalRadius;
    private int levelLength = 5;
    private bool showWaves;
    private bool levelChange;
    private string[] lastLevelsTasks;
    private const double pi = 3.14159265358979;
    private const double degreesToRadians = pi / 180;
    // Start is called before the first frame update
    void Start()
    {
        lastLevelsPies = new GameObject[levelLength];
        lastLevelsTasks = new string[levelLength];
        markerClone = new GameObject[levelLength];
        levelChangeCanvas.SetActive(false);
        pie = pieObject.GetComponent<Image>();
        points = difficulty = 0;
        // originalRadius is what NextLevel restores while difficulty is below 5.
        pieRadius = originalRadius = pie.rectTransform.rect.width / 2f;
        sCA.SetOriginalRadius(originalRadius);
        // NewTask runs spawn.SetMode(difficulty) first, so the mode test below sees the mode for
        // difficulty 0.
        NewTask();
        if(spawn.mode > 2)
        {
            showWaves = true;
        }
        else
        {
            showWaves = false;
        }
        sin.SetActive(showWaves);
        cos.SetActive(showWaves);
        CalcAlternativeTargetAngle(targetAngle);
    }

    // Update is called once per frame
    void Update()
    {
        
        // This branch and Cut hold the same steps, so a change to one must be copied to the other.
        if(Input.GetButtonDown("Hit") && rt.stopRot == false)
        {
            Debug.Log("Hit space in hit function!");
            CalcAlternativeTargetAngle(targetAngle);
            // Runs before points is incremented, so the slot index is the position of this hit
            // within the level.
            SpawnLevelChangePies();
            angleDif = CalcAngleDif(targetAngle, alternativeTargetAngle, rt.angle);
            // The pie would shrink to (1 - error/120) of its radius, and the game ends below 0.95.
            // At radius 100 that means an error above about 118.9 degrees; at radius 10, above
            // about 108.6 degrees.
            if ((1 - (angleDif / 120f)) * pieRadius < 0.95f)
            {
                // Invoke counts scaled time, so the 2 s delay lasts about 2.9 real seconds at 0.7.
                Time.timeScale = 0.7f;
                // -2 selects the game-over branch in GiveFeedback.
                GiveFeedback(-2f);
                audio.Play("Negative");
                Debug.Log("G A M E   O V E R !");
                CorrectAngleClone();
                rt.stopRot = true;
                rt.ResetSpeed();
                // The high score is only overwritten when strictly beaten.
                if(points > gameStats.GetVal("highScore"))
                {
                    gameStats.SetHighScore(points);
                }
                gameStats.SetScore(points);
                Invoke("GameOver", 2f);
            }
            else
            {
                GiveFeedback(angleDif);
                points++;
                spawn.score.text = points.ToString();
                // Every fifth point raises difficulty, adds 10 to the rotation speed and opens the
                // review.
                if (points % levelLength == 0)
                {
                    difficulty++;
                    rt.IncreaseSpeed();
                    LevelChange();
                }
                Debug.Log("Solved task");
                // Uses the radius before this hit; SpawnNewPie stores the shrunken one.
                SpawnNewPie(pieRadius, angleDif, rt.angle, pieObject.transform.position);
                NewTask();
                // Modes above 2 are trig tasks: even modes show the cosine wave and odd modes the
                // sine wave, matching the pairs in CalcAlternativeTargetAngle.
                if (spawn.mode > 2)
                {
                    sCA.InitWaves();
                    sCA.ResizeCoordinateSystem(pieRadius, points);
                    if (spawn.mode % 2 == 0)
                    {
                        cos.SetActive(true);
                        sin.SetActive(false);
                    }
                    else
                    {
                        cos.SetActive(false);
                        sin.SetActive(true);
                    }
                    showWaves = true;
                }
                else
                {
                    cos.SetActive(false);
                    sin.SetActive(false);
                    showWaves = false;
                }
                camColour.SetColour(spawn.mode);
            }
        }
        traveller.radius = pieRadius;
        traveller.angle = rt.angle;
    }

    /// <summary>
    /// The Update hit handling without the button check.
    /// </summary>
    public void Cut()
    {
        if (rt.stopRot == false)
        {
            Debug.Log("Hit space in hit function!");
            CalcAlternativeTargetAngle(targetAngle);
            SpawnLevelChangePies();
            angleDif = CalcAngleDif(targetAngle, alternativeTargetAngle, rt.angle);
            if ((1 - (angleDif / 120f)) * pieRadius < 0.95f)
            {
                Time.timeScale = 0.7f;
                GiveFeedback(-2f);
                audio.Play("Negative");
                Debug.Log("G A M E   O V E R !");
                CorrectAngleClone();
                rt.stopRot = true;
                rt.ResetSpeed();
                if (points > gameStats.GetVal("highScore"))
                {
                    gameStats.SetHighScore(points);
                }
                gameStats.SetScore(points);
                Invoke("GameOver", 2f);
            }
            else
            {
                GiveFeedback(angleDif);
                points++;
                spawn.score.text = points.ToString();
                if (points % levelLength == 0)
                {
                    difficulty++;
                    rt.IncreaseSpeed();
                    LevelChange();
                }
                Debug.Log("Solved task");
                SpawnNewPie(pieRadius, angleDif, rt.angle, pieObject.transform.position);
                NewTask();
                if (spawn.mode > 2)
                {
                    sCA.InitWaves();
                    sCA.ResizeCoordinateSystem(pieRadius, points);
                    if (spawn.mode % 2 == 0)
                    {
                        cos.SetActive(true);
                        sin.SetActive(false);
                    }
                    else
                    {
                        cos.SetActive(false);
                        sin.SetActive(true);
                    }
                    showWaves = true;
                }
                else
                {
                    cos.SetActive(false);
                    sin.SetActive(false);
                    showWaves = false;
                }
                camColour.SetColour(spawn.mode);
            }
        }
    }

    private void SpawnLevelChangePies()
    {
        // For example, points 7 writes slot 2.
        int index = points % levelLength;
        lastLevelsPies[index] = Instantiate(pieObject, pieParent.transform);
        lastLevelsTasks[index] = spawn.task;
        // The copy's x/y scale ratio carries the sign of the pie's y flip, so the marker turns the
        // same way the mirrored pie fills.
        markers[index].transform.eulerAngles = new Vector3(0, 0, targetAngle * (lastLevelsPies[index].transform.localScale.x / lastLevelsPies[index].transform.localScale.y));
        // When a second answer exists, the slot's clone is reused or created. Otherwise any clone
        // left in that slot from the previous level is destroyed.
        if(alternativeTargetAngle >= 0)
        {
            if(markerClone[index] == null)
            {
                markerClone[index] = Instantiate(markers[index], markerParent.transform);
            }
            markerClone[index].transform.eulerAngles = new Vector3(0, 0, alternativeTargetAngle * (lastLevelsPies[index].transform.localScale.x / lastLevelsPies[index].transform.localScale.y));
        }
        else
        {
            if(markerClone[index] != null)
            {
                Destroy(markerClone[index]);
            }
            markerClone[index] = null;
        }
    }
    /// <summary>
    /// Every slot was refilled by this level's five hits. Each copy is set upright, enlarged 25
    /// times and placed 130 units above its task text.
    /// </summary>
    private void LevelChange()
    {
        rt.stopRot = true;
        levelChangeCanvas.SetActive(true);
        for (int i = 0; i < levelLength; i++)
        {
            lastLevelsTasksText[i].text = lastLevelsTasks[i];
            lastLevelsPies[i].transform.eulerAngles = new Vector3(0, 0, 0);
            lastLevelsPies[i].transform.localScale *= 25;
            lastLevelsPies[i].transform.position = lastLevelsTasksText[i].transform.position;
            lastLevelsPies[i].transform.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, 130f);
            Debug.Log("Instantiation index is:" + i.ToString());
        }
        levelChangeHeader.text = "Those are your answers from level " + difficulty.ToString() + ".\nThe correct rotation is indicated by the green marker.";
    }
    /// <summary>
    /// Destroys the review pies but keeps the markers. From difficulty 5 onward the radius is no
    /// longer reset, so the pie keeps shrinking across levels.
    /// </summary>
    public void NextLevel()
    {
        rt.stopRot = false;
        levelChangeCanvas.SetActive(false);
        for (int i = 0; i < levelLength; i++)
        {
            Destroy(lastLevelsPies[i]);
            Debug.Log("Instantiation index is:" + i.ToString());
        }
        if(difficulty < 5)
        {
            pieRadius = originalRadius;
            pie.rectTransform.sizeDelta = new Vector2(pieRadius * 2, pieRadius * 2);
            sCA.ResizeCoordinateSystem(pieRadius, points);
        }
        if(pieObjectClone != null)
        {
            Destroy(pieObjectClone);
        }
    }

    void FixedUpdate()
    {
        if (showWaves == true)
        {
            sCA.Waves(rt.angle, pieRadius);
        }
    }
    /// <summary>
    /// timeScale is global and outlives the scene load, so it is restored to 1 first.
    /// </summary>
    void GameOver()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
    }
    private void CalcAlternativeTargetAngle(float target)
    {
        if(spawn.mode == 4 || spawn.mode == 6)
        {
            // Cosine pairs: 60 gives 300.
            alternativeTargetAngle = -target + 360f;
            Debug.Log("The equivalent cosine degrees are " + target.ToString() + " degrees and " + (-target + 360f).ToString() + " degrees.");
        }
        else if(spawn.mode == 3 || spawn.mode == 5)
        {
            // Sine pairs: 30 gives 150, 200 gives 340, and 0 gives 180.
            alternativeTargetAngle = Math.Abs(target - 540f) % 360f;
            Debug.Log("The equivalent sine degrees are " + target.ToString() + " degrees and " + (Math.Abs(target - 540f) % 360f).ToString() + " degrees.");
        }
        else
        {
            alternativeTargetAngle = -1;
        }
        if(alternativeTargetAngle == targetAngle)//This should only happen inc ase of Pi/2 rad or 90 degrees, or 50 percent
        {
            alternativeTargetAngle = -1;
        }
    }
    /// <summary>
    /// Returns the error, folded to at most 180 degrees, against whichever target is closer. Target
    /// 30, alternative 150 and angle 140 give 110 and 10, so 10 is returned.
    /// </summary>
    private float CalcAngleDif(float target, float altTarget, float angle)
    {
        float dif = 0;
        if(altTarget != -1)
        {
            // The C# remainder keeps the sign, so Abs is taken afterwards; each error is folded to
            // at most 180 before the two are compared.
            float dif1 = Math.Abs((target - angle) % 360);
            float dif2 = Math.Abs((altTarget - angle) % 360);
            dif1 = Math.Min(dif1, 360f - dif1);
            dif2 = Math.Min(dif2, 360f - dif2);
            Debug.Log("Difference 1: " + dif1.ToString() + "; Difference 2: " + dif2.ToString());
            if(dif1 < dif2)
            {
                dif = dif1;
            }
            else
            {
                dif = dif2;
            }
        }
        else
        {
            dif = Math.Abs((target - angle) % 360);
        }
        // Folds the single-target case, e.g. target 10 and angle 350 give 340, returned as 20.
        if (dif > 180)
        {
            dif = 360f - dif;
        }
        Debug.Log("Final difference is: " + dif.ToString());
        return dif;
    }
    /// <summary>
    /// Resetting the rotator angle makes every task start from zero.
    /// </summary>
    private void NewTask()
    {
        spawn.SetMode(difficulty);
        targetAngle = spawn.Task(points);
        rt.angle = 0f;
        Debug.Log("New task");
    }

    /// <summary>
    /// Leaves a copy of the current pie in place, keeping only the latest such copy. It shrinks the
    /// radius by the error, e.g. 30 degrees turns 100 into 75, and moves the live pie so its edge
    /// touches the old one in the direction of the cut.
    /// </summary>
    private void SpawnNewPie(float currentRadius, float angleDifference, float currentAngle, Vector3 currentPieCenter)
    {
        if(pieObjectClone != null)
        {
            Destroy(pieObjectClone);
        }
        pieObjectClone = Instantiate(pieObject, pieCanvas.transform);
        float newRadius = (1 - (angleDifference / 120f)) * currentRadius;
        Vector3 dif = new Vector3(pieRadius * (float)Math.Cos(((currentAngle * pieObject.transform.localScale.y) + rotAngle) / 180f * pi),
                                  pieRadius * (float)Math.Sin(((currentAngle * pieObject.transform.localScale.y) + rotAngle) / 180f * pi), 0f);

        dif.Normalize();
        // Centres are the two radii apart along the unit direction, so the circles touch.
        Vector3 newCenter = currentPieCenter + (dif * (currentRadius + newRadius));
        // Points the new pie's zero angle back toward the old centre. A direction of (0,1) gives
        // -90.
        rotAngle = (float)(Math.Atan2(-dif.y, -dif.x) * 180f / pi);
        pie.rectTransform.sizeDelta = new Vector2(newRadius * 2, newRadius * 2);
        pieObject.transform.position = newCenter;
        // Flipping y on every new pie alternates the fill direction.
        pieObject.transform.localScale = new Vector3(1f, -pieObject.transform.localScale.y, 1f);
        pieObject.transform.eulerAngles = new Vector3(0f, 0f, rotAngle);
        grid.transform.position = pieObject.transform.position;
        rt.player.transform.position = pieObject.transform.position;
        grid.transform.eulerAngles = pieObject.transform.eulerAngles;
        rt.player.transform.eulerAngles = pieObject.transform.eulerAngles;
        // The player flips with the pie and scales by new over old radius, e.g. 0.75.
        rt.player.transform.localScale = new Vector3(rt.player.transform.localScale.x, -rt.player.transform.localScale.y * (newRadius / currentRadius), 1);
        pieRadius = newRadius;
    }

    /// <summary>
    /// Error bands in degrees: under 2 is perfect, under 5 excellent, under 12 good, under 23 okay,
    /// and anything else ouch. For example, 7 plays "Voice" with the good popup.
    /// </summary>
    private void GiveFeedback(float dif)
    {
        if(dif < -1f)
        {
            Instantiate(fbGameOver, feedbackCanvas.transform);
            audio.Play("Ouch");
        }
        else if(dif < 2f)
        {
            Instantiate(fbPerfect, feedbackCanvas.transform);
            audio.Play("Positive");
        }
        else if(dif < 5f)
        {
            Instantiate(fbExcellent, feedbackCanvas.transform);
            audio.Play("Positive");
        }
        else if(dif < 12f)
        {
            Instantiate(fbGood, feedbackCanvas.transform);
            audio.Play("Voice");
        }
        else if(dif < 23f)
        {
            Instantiate(fbOkay, feedbackCanvas.transform);
            audio.Play("Voice");

        }
        else
        {
            Instantiate(fbOuch, feedbackCanvas.transform);
            audio.Play("Ouch");
        }
    }
    /// <summary>
    /// A half-transparent copy shows the target using the same fill formula as Rotator: target 90
    /// fills 0.75.
    /// </summary>
    private void CorrectAngleClone()
    {
        correctAnglePieObject = Instantiate(pieObject, pieCanvas.transform);
        correctAnglePie = correctAnglePieObject.GetComponent<Image>();
        correctAnglePie.fillAmount = 1f - (targetAngle / 360f);
        correctAnglePie.color = new Color(correctAnglePie.color.r, correctAnglePie.color.g, correctAnglePie.color.b, 0.5f);
        // Shrinks the live pie to the size the failing check computed.
        pie.rectTransform.sizeDelta = new Vector2((1 - (angleDif / 120f)) * pieRadius * 2, (1 - (angleDif / 120f)) * pieRadius * 2);
    }
}
