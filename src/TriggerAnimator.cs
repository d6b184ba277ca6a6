using UnityEngine;

public class TriggerAnimator : MonoBehaviour {
	public string animBool;
	Animator anim;


	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.T))
		{
			// Only sets the bool true; nothing here ever resets it.
			anim.SetBool(animBool, true);
		}
	}
}
