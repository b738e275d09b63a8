/*
 * Animates a feedback popup that starts displaced, tilted and scaled at random. Each frame it
 * eases back toward its placed position, an upright rotation and unit scale, and it destroys
 * itself once the scale matches.
 */
using UnityEngine;

public class FeedbackText : MonoBehaviour
{
    private Vector3 targetScale;
    private Vector3 targetPos;
    private Vector3 targetRot;
    private float scaleSpeed = 0.1f;
    // Start is called before the first frame update
    void Start()
    {
        targetPos = transform.position;
        transform.position = targetPos + new Vector3(Random.Range(-20f, 20f), Random.Range(-20f, 20f), 0);
        
        transform.eulerAngles = new Vector3(0, 0, Random.Range(-70f, 70f));
        // eulerAngles reads back in 0 to 360, so a tilt of -30 becomes 330. Easing toward 359.9
        // instead of 0 avoids sweeping the long way round the circle.
        if (transform.eulerAngles.z > 180)
        {
            targetRot = new Vector3(0f, 0f, 359.9f);
        }
        else
        {
            targetRot = new Vector3(0, 0, 0);
        }
        Debug.Log("Start rotation is: " + transform.eulerAngles.z.ToString());
        transform.localScale = new Vector3(Random.Range(0f, 2.5f), Random.Range(0f, 2.5f), 0);
        targetScale = new Vector3(1f, 1f, 0);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, targetPos, scaleSpeed);
        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, scaleSpeed);
        transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, targetRot, scaleSpeed);
        // Vector3 equality is approximate, so the repeated 10% easing eventually counts as
        // reaching unit scale.
        if (transform.localScale == targetScale)
        {
            Destroy(gameObject);
        }
    }
}
