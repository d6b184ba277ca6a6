/*
 * Animates a car model's doors, trunk, hood and steering wheel, and relays UI commands to its
 * paired lights. The public methods only set target flags or forward calls to CarLight objects.
 * LateUpdate then eases each moving part toward its open or closed Euler angle, so a command plays
 * out smoothly over many frames. Each light method calls the left and right light of a pair with
 * the same value, so every light field used by a command must be assigned.
 */
using UnityEngine;

public class SkinnedCarController : MonoBehaviour {

	// Driving wheel
	[Header("Driving Wheel")]
	public Transform drivingWheel;
	/// <summary>
	/// This value times drivingWheelSpeed is applied as degrees about the wheel's own X axis every
	/// frame, not scaled by frame time. With the default speed 2.0, a value of 1 turns the wheel 2
	/// degrees per frame.
	/// </summary>
	[TooltipAttribute("should be 1 to turn left, -1 to turn right and 0 to stop")]
	public float desiredDrivingWheelDirection;
	[TooltipAttribute("How fast the wheel should rotate")]
	public float drivingWheelSpeed = 2.0f;
	
	// Doors
	[Header("Doors")]
	public Transform doorLeft;
	public Transform doorRight;
	
	/// <summary>
	/// Both doors are closed at -90 degrees of Y. Opening moves the left door to -60 and the right
	/// door to -120, so they swing 30 degrees in opposite directions.
	/// </summary>
	Vector3 doorLeftOpen = new Vector3(0.0f, -60.0f, 0.0f);
	Vector3 doorLeftClosed = new Vector3(0.0f, -90.0f, 0.0f);
	
	Vector3 doorRightOpen = new Vector3(0.0f, -120.0f, 0.0f);
	Vector3 doorRightClosed = new Vector3(0.0f, -90.0f, 0.0f);
	
	// Trunk and Hood
	[Header("Hood/Trunk")]
	public Transform hood;
	public Transform trunk;
	
	/// <summary>
	/// Trunk and hood share the closed pose and open by turning -45 and +45 degrees about Z.
	/// </summary>
	Vector3 trunkOpen = new Vector3(0.0f, -90.0f, -45.0f);
	Vector3 trunkClosed = new Vector3(0.0f, -90.0f, 0.0f);
	
	Vector3 hoodOpen = new Vector3(0.0f, -90.0f, 45.0f);
	Vector3 hoodClosed = new Vector3(0.0f, -90.0f, 0.0f);
	
	// Lights
	[Header("Lights")]
	public CarLight headlightLeft;
	public CarLight headlightRight;
	
	public CarLight frontBottomLeft;
	public CarLight frontBottomRight;
	
	public CarLight headlightSideALeft;
	public CarLight headlightSideARight;

	public CarLight headlightSideBLeft;
	public CarLight headlightSideBRight;
	
	public CarLight redLightLeft;
	public CarLight redLightRight;
	
	public CarLight tailLightLeft;
	public CarLight tailLightRight;
	
	public CarLight yellowLightLeft;
	public CarLight yellowLightRight;
	
	// bools to check states
	public bool bShouldOpenDoorRight = false;
	public bool bShouldOpenDoorLeft = false;
	public bool bShouldOpenTrunk = false;
	public bool bShouldOpenHood = false;

	void Awake () {
	
	}
	
	/// <summary>
	/// Running after Update means flags set this frame by UI callbacks or other scripts are already
	/// seen.
	/// </summary>
	void LateUpdate() {
	
		UpdateDoors ();
	
	}

	//=========================================================================================================================================
	// closing/opening doors, Update of rotation of the driving wheel
	//=========================================================================================================================================
	void UpdateDoors()
	{
		// Doors
		if (bShouldOpenDoorLeft)
		{
			// Slerp with t = deltaTime * 2 covers a fraction of the remaining angle each frame, so
			// motion slows near the target. At 60 fps t is about 0.033, closing about 3.3% of the
			// gap per frame. Slerp clamps t at 1, so a very long frame snaps to the target.
			doorLeft.localRotation = Quaternion.Slerp(doorLeft.localRotation, Quaternion.Euler(doorLeftOpen), Time.deltaTime * 2.0f);
		}
		else
		{
			// This branch runs every frame, even once the door is shut, and holds the door at its
			// closed pose.
			doorLeft.localRotation = Quaternion.Slerp(doorLeft.localRotation, Quaternion.Euler(doorLeftClosed), Time.deltaTime * 2.0f);
		}
		
		if (bShouldOpenDoorRight)
		{
			doorRight.localRotation = Quaternion.Slerp(doorRight.localRotation, Quaternion.Euler(doorRightOpen), Time.deltaTime * 2.0f);
		}
		else
		{
			doorRight.localRotation = Quaternion.Slerp(doorRight.localRotation, Quaternion.Euler(doorRightClosed), Time.deltaTime * 2.0f);
		}
		
		// Trunk and hood
		if (bShouldOpenTrunk)
		{
			// Trunk and hood use the same easing rate as the doors, so all parts move at matching
			// speed.
			trunk.localRotation = Quaternion.Slerp(trunk.localRotation, Quaternion.Euler(trunkOpen), Time.deltaTime * 2.0f);
		}
		else
		{
			trunk.localRotation = Quaternion.Slerp(trunk.localRotation, Quaternion.Euler(trunkClosed), Time.deltaTime * 2.0f);
		}
		
		if (bShouldOpenHood)
		{
			hood.localRotation = Quaternion.Slerp(hood.localRotation, Quaternion.Euler(hoodOpen), Time.deltaTime * 2.0f);
		}
		else
		{
			hood.localRotation = Quaternion.Slerp(hood.localRotation, Quaternion.Euler(hoodClosed), Time.deltaTime * 2.0f);
		}
		
		// Driving wheel
		drivingWheel.rotation *= Quaternion.Euler(desiredDrivingWheelDirection * drivingWheelSpeed, 0, 0);
	}

    #region "UI Commands"
    // Doors, Hood, Trunk
    public void OpenDoorRight(bool param)
	{
		// Only stores the flag. The swing happens over the following LateUpdate calls.
		bShouldOpenDoorRight = param;
	}
	public void OpenDoorLeft(bool param)
	{
		bShouldOpenDoorLeft = param;
	}
	public void OpenHood(bool param)
	{
		bShouldOpenHood = param;
	}
	public void OpenTrunk(bool param)
	{
		bShouldOpenTrunk = param;
	}
	
	// Headlights
	public void HeadlightsOn(bool param)
	{
		if (headlightLeft == null) Debug.Log ("headlight null.");
		
		// Both sides take the same value, so the pair stays in step.
		headlightLeft.LightsOn(param);
		headlightRight.LightsOn(param);
	}
	public void HeadlightsBlinking(bool param)
	{
		headlightLeft.LightsBlinking(param);
		headlightRight.LightsBlinking(param);
	}
	
	// Taillights
	public void TaillightsOn(bool param)
	{
		if (headlightLeft == null) Debug.Log ("headlight null.");
		
		tailLightLeft.LightsOn(param);
		tailLightRight.LightsOn(param);
	}
	public void TaillightsBlinking(bool param)
	{
		tailLightLeft.LightsBlinking(param);
		tailLightRight.LightsBlinking(param);
	}
	
	// SideA Headlights
	public void HeadlightsSideAOn(bool param)
	{
		headlightSideALeft.LightsOn(param);
		headlightSideARight.LightsOn(param);
	}
	public void HeadlightsSideABlinking(bool param)
	{
		headlightSideALeft.LightsBlinking(param);
		headlightSideARight.LightsBlinking(param);
	}
	
	// SideB Headlights
	public void HeadlightsSideBOn(bool param)
	{
		headlightSideBLeft.LightsOn(param);
		headlightSideBRight.LightsOn(param);
	}
	public void HeadlightsSideBBlinking(bool param)
	{
		headlightSideBLeft.LightsBlinking(param);
		headlightSideBRight.LightsBlinking(param);
	}
	
	
	// Red Lights
	public void RedLightsOn (bool param)
	{
		redLightLeft.LightsOn(param);
		redLightRight.LightsOn(param);
	}
	public void RedLightsBlinking (bool param)
	{
		redLightLeft.LightsBlinking(param);
		redLightRight.LightsBlinking(param);
	}
	
	
	// Yellow Lights
	public void YellowLightsOn(bool param)
	{
		yellowLightLeft.LightsOn(param);
		yellowLightRight.LightsOn(param);
	}
	public void YellowLightsBlinking(bool param)
	{
		yellowLightLeft.LightsBlinking(param);
		yellowLightRight.LightsBlinking(param);
	}
	
	
	// front bottom lights
	public void FrontBottomLightsOn(bool param)
	{
		frontBottomLeft.LightsOn(param);
		frontBottomRight.LightsOn(param);
	}
	public void FrontBottomLightsBlinking(bool param)
	{
		frontBottomLeft.LightsBlinking(param);
		frontBottomRight.LightsBlinking(param);
	}
    #endregion
}
