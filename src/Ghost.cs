/*
 * Moves a sprite back and forth between two bound transforms while it bobs up and down around its
 * starting height.
 */
using UnityEngine;

public class Ghost : MonoBehaviour
{
    public Transform LeftBound;
    public Transform RightBound;
    public float Speed = 1f;
    public float FloatingMagnitude = 1f;
    public float Damping = 1f;

    Vector3 originalPos;
    Vector3 currentVelocity;
    int upwards = 1;
    int toRight = -1;

    void Start()
    {
        originalPos = transform.position;
    }

    void Update()
    {
        //floating
        transform.position = Vector3.SmoothDamp(transform.position, transform.position + Vector3.up *
            upwards * FloatingMagnitude, ref currentVelocity, Damping);

        // SmoothDamp always aims one FloatingMagnitude past the current position, so the drift
        // never settles, and the direction turns at 80% of the magnitude from the start. Example:
        // with start y 0 and magnitude 1, it turns above 0.8 and below -0.8.
        if (upwards == 1 && transform.position.y > originalPos.y + FloatingMagnitude * 0.8)
        {
            upwards = -1;
        }
        else if (upwards == -1 && transform.position.y < originalPos.y - FloatingMagnitude * 0.8)
        {
            upwards = 1;
        }

        //moving horizontally
        transform.position += toRight * Vector3.right * Speed * Time.deltaTime;

        // Each bound crossing reverses direction and mirrors the sprite by negating its x scale.
        // toRight starts at -1, so the ghost heads for LeftBound first.
        if (toRight == 1 && transform.position.x >= RightBound.position.x)
        {
            toRight = -1;
            transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
        }
        else if (toRight == -1 && transform.position.x <= LeftBound.position.x)
        {
            toRight = 1;
            transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
        }
    }
}
