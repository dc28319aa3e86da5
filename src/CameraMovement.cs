using UnityEngine;

/// <summary>
/// Moves the camera sideways by speed on each physics step; FlyByObjects reads speed to keep pace.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public float speed = 0.1f;

    void FixedUpdate()
    {
        transform.Translate(new Vector2(speed, 0));
    }
}
