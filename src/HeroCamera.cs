/*
 * Each frame, places its object at a fixed offset from followTarget: by default 12 up and 8
 * behind.
 */
using UnityEngine;

public class HeroCamera : MonoBehaviour
{
    public static HeroCamera Instance;

    public Transform followTarget;
    [SerializeField] private Vector3 offset = new Vector3(0f, 12f, -8f);

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (followTarget)
        {
            transform.position = followTarget.position + offset;
        }
    }
}
