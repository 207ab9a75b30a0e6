// Stand-in for EasyTouch: not its maker's code. There is no touch screen; the host reports a touch
// with EasyTouch.TouchDown, which raises On_TouchDown like a finger down.
using UnityEngine;

public class Gesture
{
    public Vector2 position;

    /// <summary>No camera projects here: the screen point is laid on the ground plane as x and z, at the given height.</summary>
    public Vector3 GetWorldPositionOnPlane(Vector2 screenPosition, float planeHeight) =>
        new Vector3(screenPosition.x, planeHeight, screenPosition.y);
}

public class EasyTouch : MonoBehaviour
{
    public delegate void TouchDownHandler(Gesture gesture);
    public static event TouchDownHandler On_TouchDown;

    public static void TouchDown(Vector2 position) => On_TouchDown?.Invoke(new Gesture { position = position });
}
