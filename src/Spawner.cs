/*
 * Picks a random angle for the current mode, writes the question into the UI Text fields and
 * returns the angle in degrees. SetMode maps a difficulty level to mode, and Task reads it: 0 is
 * degrees, 1 percent of the circle, 2 radians, 3 and 5 sine, and 4 and 6 cosine.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Spawner : MonoBehaviour
{
    private const double pi = 3.14159265358979;

    [HideInInspector]
    public int mode;
    public string task;
    public Text taskDisplay;
    public Text score;
    public Text taskType;

    public float Task(int points)
    {
        this.task = "";
        float angle = 180;
        if (this.mode == 0) // Degree
        {
            // Odd points only add a minus sign to the text; the returned angle stays positive.
            if (points % 2 != 0) task = "-";
            angle = this.GetAngle(10);
            task = this.task + angle.ToString() + "°";
            Debug.Log("Angle is: " + angle);
            this.taskType.text = "Degree";
        }
        else if (mode == 1) // Percentage
        {
            angle = this.GetAngle(18);
            // Angles here are multiples of 18°, so the text is a multiple of 5 percent: 54° shows
            // as 15%.
            this.task = this.task + (angle / 3.6f).ToString() + "%";
            Debug.Log("Angle for percentage of area is: " + angle);
            this.taskType.text = "Percentage";
        }
        else
        {
            // One draw in three uses multiples of 30°, the rest use multiples of 45°, matching the
            // exact cases in Sin.
            if (UnityEngine.Random.Range(0, 3) == 0) angle = this.GetAngle(30);
            else angle = this.GetAngle(45);

            if (this.mode == 2) // Radian
            {
                this.task = this.task + (angle / 180).ToString() + "π";
                Debug.Log("Angle for radian is: " + angle);
                this.taskType.text = "Radians";
            }
            else if (this.mode == 3) // Sine radians
            {
                this.task = this.task + "Sin(x) = " + this.Sin(angle);
                Debug.Log("Angle for sin(a*π) is: " + angle);
                this.taskType.text = "Sine";
            }
            else if (this.mode == 4) // Cosine radians
            {
                this.task = this.task + "Cos(x) = " + this.Cos(angle);
                Debug.Log("Angle for cos(a*π) is: " + angle);
                this.taskType.text = "Cosine";
            }
            else if (this.mode == 5) // Sine
            {
                this.task = this.task + "Sin(θ) = " + this.Sin(angle);
                Debug.Log("Angle for sin(θ) is: " + angle);
                this.taskType.text = "Sine";
            }
            else if (this.mode == 6) // Cos
            {
                this.task = this.task + "Cos(θ) = " + this.Cos(angle);
                Debug.Log("Angle for Cos(θ) is: " + angle);
                this.taskType.text = "Cosine";
            }
        }
        this.taskDisplay.text = this.task;

        return angle;
    }

    private string Sin(float inputAngle)
    {
        string answer = "";

        Debug.Log("Calculating Sin(" + inputAngle.ToString() + ")");

        // The sign comes from the half circle, e.g. 225 gives "-√2/2" and 120 gives "√3/2". The
        // fallback assigns rather than appends, so its sign comes from Math.Sin: 210 gives -0.5.
        if (inputAngle % 360 > 180)
            answer = "-";
        if ((inputAngle - 45) % 90 == 0)
            answer += "√2/2";
        else if (inputAngle % 60 == 0 && inputAngle % 180 != 0)
            answer += "√3/2";
        else
            answer = Math.Round(Math.Sin(inputAngle / 180 * pi), 3).ToString();

        return answer;
    }

    private string Cos(float inputAngle)
    {
        // Uses cos(a) = sin(a + 90°); e.g. Cos(135) evaluates Sin(225) and returns "-√2/2".
        return this.Sin(inputAngle + 90);
    }

    // Generate random angle in interval 0 - 360
    private float GetAngle(int incrementSize)
    {
        float angle;
        do
        {
            // Random.Range on ints excludes its maximum, so a step of 10 gives 10–350, or 10–170
            // on the other branch; the loop redraws anything under 30. The half-range branch makes
            // angles below 180° likelier.
            if (UnityEngine.Random.Range(0, 2) == 0)
                angle = (UnityEngine.Random.Range(1, 360/incrementSize))*incrementSize;
            else
                angle = (UnityEngine.Random.Range(1, 180/incrementSize))*incrementSize;
        } while (angle < 30);
        return angle;
    }

    public void SetMode(int levelOfDifficulty)
    {
        // Levels 0–2 become the same mode, level 3 one of the trig modes 3–6, and higher levels
        // any mode from 0 to 6.
        if (levelOfDifficulty == 3) mode = UnityEngine.Random.Range(3, 7);
        else if (levelOfDifficulty > 3) mode = UnityEngine.Random.Range(0, 7);
        else mode = levelOfDifficulty; 

    }
}
