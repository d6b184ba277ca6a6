/*
 * Drives the showroom through the SceneTest helpers. Each test launches the scene, sends commands
 * by name with SendMessage or calls the scripts directly, and runs a counted number of frames. It
 * then reads Animator bools, material properties and transform angles. The glass tests go through
 * Break, which adjusts the Destructible before the scene starts, presses B and returns the broken
 * copy.
 */
using UnityEngine;
using Xunit;

public class CarTests : SceneTest
{
    [Fact]
    public void TheOpenCommandsSetTheirPartsOpenBool()
    {
        Launch();
        GameObject sedan = GameObject.Find("Sedan");
        foreach (string part in new[] { "DoorLeft", "DoorRight", "Hood", "Trunk" })
        {
            sedan.SendMessage("Open" + part, true);
            // The part's child name is the command's suffix with a lowercase first letter, so
            // OpenDoorLeft is checked on doorLeft and OpenHood on hood.
            Assert.True(Get<Animator>(char.ToLower(part[0]) + part.Substring(1)).GetBool("Open"));
        }
        sedan.SendMessage("OpenHood", false);
        Assert.False(Get<Animator>("hood").GetBool("Open"));
    }

    [Fact]
    public void TheLastCommandSentToALightPairDecidesItsState()
    {
        Launch();
        GameObject sedan = GameObject.Find("Sedan");
        sedan.SendMessage("TaillightsOn", true);
        sedan.SendMessage("TaillightsBlinking", true);
        Frames(1);

        // Both tail lights must follow the later command, blinking: Blink is set, On is cleared,
        // and the emission is white times two with the _EMISSION keyword on.
        foreach (string side in new[] { "tailLightLeft", "tailLightRight" })
        {
            Assert.True(Get<Animator>(side).GetBool("Blink"));
            Assert.False(Get<Animator>(side).GetBool("On"));
            Material material = Get<CarLight>(side).material;
            Assert.Equal(Color.white * 2, material.GetColor("_EmissionColor"));
            Assert.True(material.IsKeywordEnabled("_EMISSION"));
        }
        sedan.SendMessage("TaillightsOn", true);
        Assert.True(Get<Animator>("tailLightLeft").GetBool("On"));
        Assert.False(Get<Animator>("tailLightRight").GetBool("Blink"));
    }

    [Fact]
    public void TheSkinnedCarEasesItsDoorOpenAndShutAndTurnsItsWheel()
    {
        Launch();
        Get<Viewer>("Viewer").Next();
        Frames(1);
        GameObject pbr = GameObject.Find("PBR");
        var car = pbr.GetComponent<SkinnedCarController>();

        car.desiredDrivingWheelDirection = 1;
        Frames(5);
        // Five frames with the direction at 1 give 10 degrees, so the wheel is expected to turn 2
        // degrees a frame.
        Assert.Equal(10f, car.drivingWheel.rotation.eulerAngles.x, 0.01f);

        pbr.SendMessage("OpenDoorLeft", true);
        Frames(300);
        // eulerAngles reads in 0 to 360, so the door reads 270 when shut and 300 when open, 30
        // degrees apart; 300 frames lets the easing settle within the 0.1 tolerance both ways.
        Assert.Equal(300f, car.doorLeft.localRotation.eulerAngles.y, 0.1f);
        pbr.SendMessage("OpenDoorLeft", false);
        Frames(300);
        Assert.Equal(270f, car.doorLeft.localRotation.eulerAngles.y, 0.1f);

        pbr.SendMessage("HeadlightsOn", true);
        Assert.True(car.headlightRight.anim.GetBool("On"));
    }

    [Fact]
    public void PoliceLightsBlinkFromTheStartAndPassTheirEmissionValues()
    {
        Launch();
        // Previous from the first vehicle wraps to the last one, the police car.
        Get<Viewer>("Viewer").Previous();
        Frames(1);
        var light = Get<PoliceCarLights>("PoliceLightLeft");

        Assert.True(light.anim.GetBool("Blink"));
        Assert.Equal(1f, light.material.GetFloat("_FirstEmissionValue"));
        Assert.Equal(0.2f, light.material.GetFloat("_SecondEmissionValue"));
        light.LightsOn(false);
        Assert.False(light.anim.GetBool("Blink"));
        light.LightsOn(true);
        Assert.True(light.anim.GetBool("Blink"));
    }

    [Fact]
    public void TheSteeringWheelClosesFivePercentOfTheGapAFrame()
    {
        Launch();
        // Launch runs exactly one frame, so these angles come from a single five percent step.
        Vector3 angles = GameObject.Find("SteeringWheel").transform.localRotation.eulerAngles;
        Assert.Equal(2.5f, angles.x, 0.001f);
        Assert.Equal(15f, angles.y, 0.001f);
    }

    [Fact]
    public void TheTurntableTurnsOneDegreeAFrameAboutLocalY()
    {
        // There is no Launch here: each of the 30 frames adds one degree.
        var turntable = new GameObject("Turntable").AddComponent<RotateOverTime>();
        Frames(30);
        Assert.Equal(30f, turntable.transform.localRotation.eulerAngles.y, 0.01f);
    }

    [Fact]
    public void SpaceTogglesThePaletteAndTOpensTheGarageDoor()
    {
        Launch();
        Input.Press(KeyCode.Space);
        // A key pressed now is down during the next frame and up during the one after, so each
        // Frames(1) here sees a different key state.
        Frames(1);
        Assert.True(GameObject.Find("colorsPane"));
        Frames(1);
        Assert.False(GameObject.Find("colorsPane"));
        Input.Press(KeyCode.Space);
        Input.Press(KeyCode.T);
        Frames(2);
        Assert.True(GameObject.Find("colorsPane"));
        Assert.True(Get<Animator>("GarageDoor").GetBool("Open"));
    }
}

public class GlassTests : SceneTest
{
    /// <summary>
    /// Two frames pass before the copy is looked up: Launch's own, then the one in which B is down.
    /// </summary>
    static GameObject Break(EnumObjectFate fate, bool cache = true)
    {
        Launch(() =>
        {
            var glass = Object.FindObjectOfType<Destructible>();
            glass.objectFate = fate;
            glass.shouldCache = cache;
        });
        Input.Press(KeyCode.B);
        Frames(1);
        return GameObject.Find("BrokenGlass(Clone)");
    }

    [Fact]
    public void BTurnsTheGlassIntoItsBrokenCopyInPlace()
    {
        Launch();
        Transform glass = GameObject.Find("Glass").transform;
        Assert.False(GameObject.Find("BrokenGlass(Clone)"));

        Input.Press(KeyCode.B);
        Frames(1);

        GameObject copy = GameObject.Find("BrokenGlass(Clone)");
        Assert.False(glass.gameObject.activeSelf);
        Assert.Same(glass.parent, copy.transform.parent);
        Assert.Equal(glass.ToString(), copy.transform.ToString());
        Assert.True(copy.GetComponentInChildren<Animator>().GetBool("Break"));
    }

    [Fact]
    public void DestroyWhenDoneRemovesTheCopyAfterTheDestructiblesLife()
    {
        GameObject copy = Break(EnumObjectFate.DestroyWhenDone);
        Frames(115);
        // The copy outlasts 115 frames after the break and is gone 10 frames later; copy == null
        // also holds for a destroyed object through Unity's overloaded equality.
        Assert.True(copy);
        Frames(10);
        Assert.True(copy == null);
    }

    [Fact]
    public void ResetAndHideClearsBreakAfterTheLife()
    {
        Animator shards = Break(EnumObjectFate.ResetAndHide).GetComponentInChildren<Animator>();
        Frames(125);
        // ResetAndHide keeps the shards' Animator alive and only clears Break.
        Assert.True(shards);
        Assert.False(shards.GetBool("Break"));
    }

    [Fact]
    public void DoNothingLeavesTheCopyBroken()
    {
        Animator shards = Break(EnumObjectFate.DoNothing).GetComponentInChildren<Animator>();
        Frames(125);
        Assert.True(shards.GetBool("Break"));
    }

    [Fact]
    public void WithoutTheCacheTheCopyIsMadeAtTheBreak()
    {
        Launch(() => Object.FindObjectOfType<Destructible>().shouldCache = false);
        Frames(1);
        // With the cache off, nothing named BrokenGlass(Clone) is found before B, even after a
        // frame.
        Assert.Null(GameObject.Find("BrokenGlass(Clone)"));
        Input.Press(KeyCode.B);
        Frames(1);
        Assert.True(GameObject.Find("BrokenGlass(Clone)").GetComponentInChildren<Animator>().GetBool("Break"));
    }
}
