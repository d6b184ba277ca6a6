using UnityEngine;

public class ToggleOnOff : MonoBehaviour {

	public GameObject target;
	/// <summary>
	/// Assumes target starts active; the first Space release deactivates it.
	/// </summary>
	bool state = true;


	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Space))
		{
			target.SetActive(state = !state);
		}
	}
}
