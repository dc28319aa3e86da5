using UnityEngine;

/// <summary>
/// Moves this object sideways at the camera's speed plus relativeSpeed on each physics step.
/// </summary>
public class FlyByObjects : MonoBehaviour
{
    public Camera cam;
    public float relativeSpeed = -0.05f;
    private float speed;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // With the default relativeSpeed of -0.05, a camera speed of 0.1 gives 0.05 per step.
        speed = cam.GetComponent<CameraMovement>().speed + relativeSpeed;
        transform.Translate(new Vector2(speed, 0.0f * Time.deltaTime));
    }
}
