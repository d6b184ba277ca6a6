using UnityEngine;

public class LightsController : MonoBehaviour {

	Transform mTransform;
	
	/// <summary>
	/// Caches this object's transform once, when the component is created.
	/// </summary>
	private void Awake() {
		mTransform = transform;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
