using UnityEngine;

//! @brief This class handles destructible objects which essentially replace one object with a broken version of itself.
public class Destructible : MonoBehaviour
{
    [Tooltip("The broken version of this object")]
    public BrokenObject brokenVersion;

    // Instance of the broken object
    private BrokenObject brokenVersionInstance;

    [Tooltip("When this object's animation is done, you can either delete it, reset it and keep in memory or do nothing")]
    public EnumObjectFate objectFate;

    // Some object transform
    Transform mTransform;

    [Tooltip("When checked the broken object will be instantiated at start and stored in memory. Otherwise the object will be instantiated when needed.")]
    public bool shouldCache = true;

    /// <summary>
    /// Passed to InitAndTrigger as the broken copy's lifetime in seconds.
    /// </summary>
    [Tooltip("How long the object will be stay visible")]
    public float life = 2.0f;

    /// <summary>
    /// With shouldCache on, the broken copy exists, hidden, before any break happens.
    /// </summary>
    private void Start()
    {
        mTransform = transform;

        // Cache to improve performance
        if (shouldCache)
        {
            if (brokenVersion)
            {
                // Created with its prefab placement. BreakObject moves it into place later.
                brokenVersionInstance = Instantiate<BrokenObject>(brokenVersion);
                brokenVersionInstance.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogError("The broken version of this object  is not set.");
            }
        }
    }

    //! Destructs the object.
    public void BreakObject()
    {
        // We need it to be disabled so that the Particle effect and the animation can play.
        this.gameObject.SetActive(false);

        // This is also true after a DestroyWhenDone instance was destroyed, because Unity treats
        // destroyed objects as null, so a fresh copy is made.
        if (!brokenVersionInstance)
        {
            brokenVersionInstance = Instantiate<BrokenObject>(brokenVersion); // instantiate a new instance of the brokenVersion. brokenVersion is set in the inspector.
        }
        else
        {
            // Enable the cached broken object.
            brokenVersionInstance.gameObject.SetActive(true);
        }

        // Craft its position. Obviously, this event was triggered on *this* object, not the broken object
        // since that doesn't exist yet, so we must copy the transform.
        brokenVersionInstance.transform.parent = transform.parent;
        // Copies the live transform, including scale. InitAndTrigger receives mTransform, which is
        // only set in Start.
        brokenVersionInstance.transform.position = transform.position;
        brokenVersionInstance.transform.rotation = transform.rotation;
        brokenVersionInstance.transform.localScale = transform.localScale;

        // Call the broken objects init method
        brokenVersionInstance.InitAndTrigger(life, objectFate, mTransform);
    }
}
