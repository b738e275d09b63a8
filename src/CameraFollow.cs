using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform pieTransform;
    private Vector3 offSet;
    private float interpolationSpeed = 0.03f;
    // Start is called before the first frame update
    void Start()
    {
        // The starting position becomes the fixed offset from the pie, so place the camera
        // relative to the pie origin in the scene.
        offSet = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, pieTransform.position + offSet, interpolationSpeed);
        // Rotation follows the pie at the same fixed per-frame fraction as the position.
        transform.rotation = Quaternion.Lerp(transform.rotation, pieTransform.rotation, interpolationSpeed);
    }
}
