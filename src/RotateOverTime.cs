using UnityEngine;

/// <summary>
/// Turns 1 degree per frame around local Y, so the speed depends on frame rate: 60 fps gives 60
/// degrees per second.
/// </summary>
public class RotateOverTime : MonoBehaviour
{
    // Cached transform
    private Transform mTransform;

    private void Awake()
    {
        mTransform = transform;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Just keep rotating forever
        mTransform.Rotate(new Vector3(0, 1, 0));
    }
}
