/*
 * Advances an angle during physics steps while not stopped, turning the player to it and emptying
 * the pie's fill as it grows. Speed rises 10 per IncreaseSpeed call and resets to 70.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rotator : MonoBehaviour
{
    public GameObject player;
    public Image pie;
    public float angle;
    public bool stopRot;
    private float rotSpeed = 70f;
    // Start is called before the first frame update
    void Start()
    {
        rotSpeed = 70f;
        stopRot = false;
    }

    void FixedUpdate()
    {
        if(!stopRot)
        {
            // At 70 degrees per second with a 0.02 s fixed step, the angle grows 1.4 per step and
            // wraps to 0 once it reaches 359.
            if(angle < 359)
            {
                angle += rotSpeed * Time.deltaTime;
            }
            else
            {
                angle = 0;
            }
            Rotate();
        }
    }
    private void Rotate()
    {
        player.transform.eulerAngles = new Vector3(0, 0, angle);
        // An angle of 90 leaves a fill of 0.75.
        pie.fillAmount = 1 - (angle / 360f);
    }
    public void IncreaseSpeed()
    {
        rotSpeed += 10;
    }
    public void ResetSpeed()
    {
        rotSpeed = 70;
    }
}
