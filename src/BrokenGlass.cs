using UnityEngine;
using System.Collections;

//! modeled after script BrokenObject.js
public class BrokenGlass : BrokenObject
{
    /// <summary>
    /// Cached in Awake so InitAndTrigger can reposition the object without repeated transform
    /// lookups.
    /// </summary>
    private Transform mTransform;
    private Animator animator;

    [Tooltip("The name of the variable that triggers the animation")]
    public string animationVariable = "Break";

    // Initialisations         
    private EnumObjectFate objectFate = EnumObjectFate.DoNothing;
    private float life = 5.0f;

    private void Awake()
    {
        // Searches this object and its children. A missing Animator is only logged, and
        // InitAndTrigger then fails at SetBool.
        animator = GetComponentInChildren<Animator>();
        if (!animator)
        {
            Debug.Log("Failed to get the animator");
        }
        mTransform = transform;
    }

    //! @seealso BrokenObject::InitAndTrigger
    public override void InitAndTrigger(float life, EnumObjectFate fate, Transform origin)
    {
        this.life = life;
        objectFate = fate;

        // init
        mTransform.position = origin.position;
        // This repeats the placement Destructible already made. Scale is not copied here, so it
        // stays as Destructible set it.
        mTransform.rotation = origin.rotation;
        mTransform.parent = origin.parent;

        // PLAY THE ANIMATION
        animator.SetBool(animationVariable, true);

        // Only DestroyWhenDone removes the instance. The other fates leave it in the scene.
        switch (objectFate)
        {
            case EnumObjectFate.DestroyWhenDone:
                Destroy(gameObject, life); // destroy after (life) seconds
                break;
            case EnumObjectFate.ResetAndHide:
                StartCoroutine(IEnumResetObject(life)); // wait till animation done then reset the object
                break;
            case EnumObjectFate.DoNothing: // do nothing
                break;
            default: // something is wrong
                Debug.LogWarning("Unknown branch");
                break;
        }
    }

    // Wait until the animation is done, reset everything and keep the instance in memory.
    System.Collections.IEnumerator IEnumResetObject(float t)
    {
        // This waits in scaled game time, so lowering Time.timeScale delays the reset.
        yield return new WaitForSeconds(t);

        Debug.Log("Resetting object.");

        // Re-init to the animations
        animator.SetBool(animationVariable, false);
        gameObject.SetActive(false);
    }
}
