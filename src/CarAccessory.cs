/*
 * Opens or closes a car part through a named Animator bool, which Start caches before ShouldOpen
 * runs.
 */
using UnityEngine;

public class CarAccessory : MonoBehaviour
{
    private Animator anim;

    [Tooltip("the name of the bool that triggers the opening/closing")]
    public string trigger = "Open";

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void ShouldOpen(bool param)
    {
        anim.SetBool(trigger, param);
    }
}
