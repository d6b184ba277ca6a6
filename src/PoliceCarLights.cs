/*
 * Drives a light bar's blinking through the Animator's Blink bool and writes the two emission
 * fields into the material every frame.
 */
using UnityEngine;

public class PoliceCarLights : CarLight {

	public float firstEmissionValue;
	public float secondEmissionValue;

	Transform mTransform;
    void Awake()
    {
		mTransform = transform;
    }

    void Start()
    {
		anim = GetComponent<Animator>();		
		// Renderer.material gives this renderer its own material instance, so emission changes
		// here do not touch other objects.
		material = GetComponent<Renderer>().material;
		material.globalIlluminationFlags = MaterialGlobalIlluminationFlags.RealtimeEmissive;
		material.EnableKeyword("_EMISSION");

		LightsBlinking(true);
    }

    void Update()
    {
		// Runs every frame, so any change to either field reaches the shader on the next frame.
		material.SetFloat("_FirstEmissionValue", firstEmissionValue);
		material.SetFloat("_SecondEmissionValue", secondEmissionValue);
    }

	public override void LightsBlinking(bool shouldBlink)
	{
		anim.SetBool("Blink", shouldBlink);
	}

	public override void LightsOn(bool shouldBeOn)
	{
		anim.SetBool("Blink", shouldBeOn);
	}

}
