using UnityEngine;

// Base class for the broken versions of destructible objects.
public class BrokenObject : MonoBehaviour
{
    /*! This method should get called once the broken object instance was
        created (usually via some sort of instantiation method) and made
        visible. Afterwards an animation will begin to play depending on
        the object, and the fate decides what happens once it is over.

        @param[in] life Lifetime of the animation.
        @param[in] fate What should be done when the lifetime is over.
     */
    public virtual void InitAndTrigger(float life, EnumObjectFate fate, Transform origin) { }
}
