/*
 * Eases a steering wheel's local X angle toward DesiredWheelDirection while holding a fixed
 * 15-degree Y angle.
 */
using UnityEngine;

public class SteeringWheelController : MonoBehaviour {
	
	Transform mTransform;

	float CurrentWheelDirection = 0.0f;
	public float DesiredWheelDirection = 50.0f;

    void Awake()
    {
		mTransform = GetComponent<Transform>();
    }
	
	// Use this for initialization
	void Start () {
	
	}


	void LateUpdate () {

		// Closes 5% of the gap per frame. Going from 0 toward 50, the first frame gives 2.5.
		CurrentWheelDirection = Mathf.Lerp(CurrentWheelDirection, DesiredWheelDirection, 0.05f);
		mTransform.localRotation = Quaternion.Euler(CurrentWheelDirection, 15.0f, 0.0f);
	}

}
