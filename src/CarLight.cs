/*
 * Drives one car light: the Animator bools On and Blink pick its animation state, and each frame
 * the renderer's emission colour is set from emissiveIntensity.
 */
using UnityEngine;

public class CarLight : MonoBehaviour
{
    public float emissiveIntensity;

	[HideInInspector]
	public Material material;

	[HideInInspector]
	public Animator anim;

	[HideInInspector]
	public bool isOn = false;

	[HideInInspector]
	public bool isBlinking = false;

	void Awake()
	{
		anim = GetComponent<Animator>();
	}

    // Use this for initialization
	void Start()
	{
		material = GetComponent<Renderer> ().material;
		material.globalIlluminationFlags = MaterialGlobalIlluminationFlags.RealtimeEmissive;
		material.EnableKeyword("_EMISSION");

	}

	// Update is called once per frame
	void Update()
	{
		// This runs every frame, so a change to emissiveIntensity shows on the next frame; an
		// intensity of 2 gives white scaled to (2,2,2,2).
		material.SetColor ("_EmissionColor", Color.white * emissiveIntensity);
	}

	public virtual void LightsOn(bool shouldBeOn)
	{
		isOn = shouldBeOn;
		anim.SetBool("On", shouldBeOn);
		anim.SetBool ("Blink", false);
	}

	public virtual void LightsBlinking(bool shouldBlink)
	{
		isBlinking = shouldBlink;
		anim.SetBool ("Blink", isBlinking);
		anim.SetBool("On", false);

	}
}
