/*
 * Gives one entry point for a car's moving parts and paired lights: each public method takes a
 * single flag and passes it unchanged to the matching door, hood or trunk, or to both the left and
 * right light of a group. Doors, hood and trunk go to CarAccessory.ShouldOpen, and lights go to
 * CarLight.LightsOn or LightsBlinking. No state is kept here, and every referenced field must be
 * assigned in the inspector because the methods call through them directly.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
    [Header("Doors")]
    public CarAccessory doorLeft;
    public CarAccessory doorRight;

    [Header("Hood/Trunk")]
    public CarAccessory hood;
    public CarAccessory trunk;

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

    void Awake()
    {

    }

    // ANIMATIONS
    public void OpenDoorRight(bool param)
    {
        // The flag is passed straight through, so true opens and false closes; the hood, trunk and
        // other door work the same way.
        doorRight.ShouldOpen(param);
    }

    public void OpenDoorLeft(bool param)
    {
        doorLeft.ShouldOpen(param);
    }

    public void OpenHood(bool param)
    {
        hood.ShouldOpen(param);
    }

    public void OpenTrunk(bool param)
    {
        trunk.ShouldOpen(param);
    }


    // LIGHTS

    // Headlight
    public void HeadlightsOn(bool param)
    {
        if (headlightLeft == null)
        {
            Debug.Log("headlight null.");
        }

        // Both sides receive the same flag so the pair stays in step.
        headlightLeft.LightsOn(param);
        headlightRight.LightsOn(param);
    }

    public void HeadlightsBlinking(bool param)
    {
        // CarLight.LightsBlinking clears the On bool and LightsOn clears Blink, so the later call
        // wins: HeadlightsOn(true) followed by HeadlightsBlinking(true) leaves the headlights
        // blinking, not steadily on.
        headlightLeft.LightsBlinking(param);
        headlightRight.LightsBlinking(param);
    }

    // Tailight
    public void TaillightsOn(bool param)
    {
        if (headlightLeft == null)
        {
            Debug.Log("headlight null.");
        }
        tailLightLeft.LightsOn(param);
        tailLightRight.LightsOn(param);
    }

    public void TaillightsBlinking(bool param)
    {
        tailLightLeft.LightsBlinking(param);
        tailLightRight.LightsBlinking(param);
    }

    // HeadlightsA (the ones by the bumper)
    public void HeadlightsSideAOn(bool param)
    {
        // The side, red, yellow and front bottom groups below repeat the same paired On and
        // Blinking forwarding, so each group is switched separately from the others.
        headlightSideALeft.LightsOn(param);
        headlightSideARight.LightsOn(param);
    }

    public void HeadlightsSideABlinking(bool param)
    {
        headlightSideALeft.LightsBlinking(param);
        headlightSideARight.LightsBlinking(param);
    }

    // HeadlightsB (the light just in front of the wheels, which have SideMarkerColor colors)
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

    // RedLight (top and bottom light of rwd arrow)
    public void RedLightsOn(bool param)
    {
        // Each group touches only its own two lights, so turning the red lights on leaves the
        // yellow and tail lights as they were.
        redLightLeft.LightsOn(param);
        redLightRight.LightsOn(param);
    }

    public void RedLightsBlinking(bool param)
    {
        redLightLeft.LightsBlinking(param);
        redLightRight.LightsBlinking(param);
    }

    // YellowLights (mid lights of rwd arrow)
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
    //FrontBottomLights (lights under the bodypart)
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

}
