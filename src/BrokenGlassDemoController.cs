using UnityEngine;

// THIS CODE IS FOR TEST ONLY.
// JUST AN EXAMPLE ON HOW TO USE THE CLASS.
public class BrokenGlassDemoController : MonoBehaviour
{
    private Destructible destructibleInstance;

    // Use this for initialization
    void Start()
    {
        destructibleInstance = GetComponent<Destructible>();
    }

    // Update is called once per frame
    void Update()
    {
        // BUST GLASS HANDLING
        if (Input.GetKeyDown(KeyCode.B))
        {
            // BreakObject deactivates this GameObject, which also stops this Update, so the key
            // works only once.
            if (destructibleInstance)
            {
                destructibleInstance.BreakObject();
            }
        }

    }
}
