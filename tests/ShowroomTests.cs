/*
 * SceneTest resets the process-wide state before each test, launches the showroom, steps frames
 * and captures log output. The classes below check vehicle browsing, paint, level choice, the GDPR
 * consent flow against a local ad service, and the game promotion. PlayerPrefs, the console, the
 * culture, HttpClient.DefaultProxy and the engine are all static, so the assembly attribute turns
 * off parallel tests.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the example's scenes with fresh PlayerPrefs, and runs frames as the player does.</summary>
public abstract class SceneTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every one.
    /// </summary>
    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        // The invariant culture carries no region, which GdprTests shows gives no GDPR
        // availability, so only tests that set a culture see a region.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The proxy points at a port FreePort has just released, so nothing listens there and any
        // web request fails unless a test starts the ad service.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + FreePort());
    }

    /// <summary>Loads the showroom; setUp changes the scene's objects as the inspector would, before Awake.</summary>
    protected static void Launch(Action setUp = null)
    {
        Player.Start();
        // Build index 0 is registered again with a builder that runs setUp straight after
        // Player.Showroom, inside the first frame.
        if (setUp != null) SceneManager.Register(0, "Showroom", () => { Player.Showroom(); setUp(); });
        // Launch gives exactly one frame; tests that check state right after it rely on that
        // count.
        Engine.Frame();
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>Runs frames in real time until done holds, for at most the given number of frames.</summary>
    protected static void FramesUntil(Func<bool> done, int frames = 1000)
    {
        // The loop stops once done holds; the 10 ms sleep gives the background request and the ad
        // service time, so 1000 frames wait at least ten seconds.
        for (int i = 0; i < frames && !done(); i++)
        {
            Engine.Frame();
            Thread.Sleep(10);
        }
    }

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Log(Action action)
    {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        // Debug writes through Console, so its messages land in log; finally puts the old writer
        // back even when the action throws.
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    protected static int FreePort()
    {
        // Port 0 lets the system pick a free loopback port, which is read and then released for
        // the caller.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}

public class ViewerTests : SceneTest
{
    [Fact]
    public void NextShowsOnlyTheNextVehicleInItsStoredColourAndResetsTheSpotlight()
    {
        Launch();
        Frames(40);
        var viewer = Get<Viewer>("Viewer");
        Assert.Equal(75f, viewer.lightSpot.spotAngle);
        Assert.InRange(viewer.lightSpot.intensity, 3f, 3.19f);

        GameObject.Find("Viewer").SendMessage("Next");

        // Next acts inside the message: vehicle 1 shows, vehicle 0 hides and the spotlight drops
        // to 11 before any frame; one frame later it is 13, with intensity 1.2.
        Assert.True(viewer.objects[1].activeSelf);
        Assert.False(viewer.objects[0].activeSelf);
        Assert.True(viewer.colorsPane.activeSelf);
        Assert.Equal(Color.yellow, viewer.car_materials[1].color);
        Assert.Equal(11f, viewer.lightSpot.spotAngle);
        Frames(1);
        Assert.Equal(13f, viewer.lightSpot.spotAngle);
        Assert.Equal(1.2f, viewer.lightSpot.intensity, 0.001f);
    }

    [Fact]
    public void BrowsingWrapsAroundAtBothEndsAndHidesThePaletteForThePolice()
    {
        Launch();
        var viewer = Get<Viewer>("Viewer");

        viewer.Previous();
        // Previous wraps from the first vehicle to the police car, which hides the palette; Next
        // wraps back to objects[0] and hides objects[6].
        Assert.Equal("Police", GameObject.Find("Police")?.name);
        Assert.False(viewer.colorsPane.activeSelf);
        viewer.Next();
        Assert.True(viewer.objects[0].activeSelf);
        Assert.False(viewer.objects[6].activeSelf);
        Assert.True(viewer.colorsPane.activeSelf);
    }

    [Fact]
    public void TheTruckPaintsTwoSlotsAndOtherVehiclesOne()
    {
        Launch();
        var viewer = Get<Viewer>("Viewer");

        viewer.carColor(0);
        Assert.Equal(Color.blue, viewer.car_materials[0].color);
        Assert.NotEqual(Color.blue, viewer.car_materials[3].color);
        // Three Next calls reach vehicle 3, the truck, where one colour index paints both slots 3
        // and 4, for body and rims alike.
        for (int i = 0; i < 3; i++) viewer.Next();
        viewer.carColor(5);
        viewer.carRimColor(1);

        ColorUtility.TryParseHtmlString("#B98600", out Color gold);
        Assert.Equal(gold, viewer.car_materials[3].color);
        Assert.Equal(gold, viewer.car_materials[4].color);
        Assert.Equal(Color.green, viewer.car_rims_materials[3].color);
        Assert.Equal(Color.green, viewer.car_rims_materials[4].color);
        Assert.Equal(5, PlayerPrefs.GetInt("car"));
        Assert.Equal(1, PlayerPrefs.GetInt("rim"));
    }

    [Fact]
    public void AColourIndexOutsideThePaletteIsStoredAndPaintsNothing()
    {
        Launch();
        var viewer = Get<Viewer>("Viewer");

        // 7 and -1 lie outside the palettes: the paint keeps the launch colours, yellow and red,
        // yet the raw indices are still stored.
        viewer.carColor(7);
        viewer.carRimColor(-1);

        Assert.Equal(Color.yellow, viewer.car_materials[0].color);
        Assert.Equal(Color.red, viewer.car_rims_materials[0].color);
        Assert.Equal(7, PlayerPrefs.GetInt("car"));
        Assert.Equal(-1, PlayerPrefs.GetInt("rim"));
    }

    [Fact]
    public void ThePickersOpenWithAWhiteOutlineAndCloseWithAGreenOne()
    {
        Launch();
        var viewer = Get<Viewer>("Viewer");
        var outline = viewer.colorWheelsText.GetComponent<UnityEngine.UI.Outline>();

        viewer.toggleColorWheels();
        Assert.True(viewer.colorWheels.activeSelf);
        Assert.Equal(Color.white, outline.effectColor);
        viewer.toggleColorWheels();
        Assert.False(viewer.colorWheels.activeSelf);
        Assert.Equal(Color.green, outline.effectColor);
        viewer.toggleColorChassis();
        Assert.True(viewer.colorChassis.activeSelf);
    }
}

public class LevelTests : SceneTest
{
    [Fact]
    public void Level3WithTheTruckLoadsTheLoadingSceneWithLevel11()
    {
        Launch();
        var viewer = Get<Viewer>("Viewer");
        viewer.StartGG();
        Assert.True(viewer.levels.activeSelf);
        for (int i = 0; i < 3; i++) viewer.Next();

        string log = Log(() =>
        {
            viewer.Level3();
            // One frame runs inside the capture because a requested scene loads at the start of
            // the next frame; LoadingLevnew is not in the build, so its load is logged as failed.
            Frames(1);
        });

        Assert.Equal(11, LoadLevel.levelIndex);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(GameObject.Find("Loading"));
        Assert.Contains("'LoadingLevnew' couldn't be loaded", log);
        GameObject.Find("LoadLevel").SendMessage("RestartScene");
        Assert.False(GameObject.Find("Loading"));
    }

    [Fact]
    public void TheFirstTwoVehiclesAlsoChooseTheDefaultVehicle()
    {
        Launch();
        var viewer = Get<Viewer>("Viewer");
        viewer.Next();

        viewer.Level2();

        // Vehicle 1 is among the first two, so Level2 also sets it as
        // EVP.VehicleManager.defaultVehicle; its level index is 6.
        Assert.Equal(1, EVP.VehicleManager.defaultVehicle);
        Assert.Equal(6, LoadLevel.levelIndex);
    }

    [Fact]
    public void TheSixthVehicleReplacesAnEarlierLevelChoice()
    {
        Launch();
        var viewer = Get<Viewer>("Viewer");
        viewer.Level2();
        for (int i = 0; i < 5; i++) viewer.Next();

        viewer.Level4();

        // Level4 on vehicle 5 overwrites the index Level2 set earlier with 10.
        Assert.Equal(10, LoadLevel.levelIndex);
    }
}

public class GdprTests : SceneTest
{
    static void Launch(string culture)
    {
        // new CultureInfo("") is the invariant culture, so Launch("") launches with no region.
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        Launch();
    }

    static void UseAdService(string answer)
    {
        int port = FreePort();
        // The background thread cannot keep the process alive; the service gets its port and fixed
        // answer as arguments, and the proxy swap sends the scene's requests to it.
        new Thread(() => AdService.Main(new[] { port.ToString(), answer })) { IsBackground = true }.Start();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    [Fact]
    public void TheRegionDecidesWhetherGdprApplies()
    {
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        LocalGdpr.GdprCountry germany = LocalGdpr.GetLocaleCodeAvailability();
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        LocalGdpr.GdprCountry states = LocalGdpr.GetLocaleCodeAvailability();
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        LocalGdpr.GdprCountry none = LocalGdpr.GetLocaleCodeAvailability();

        Assert.True(germany.available && germany.isSpecial);
        Assert.True(states.available && !states.isSpecial);
        Assert.False(none.available || none.isSpecial);
    }

    [Fact]
    public void AFirstLaunchInAGdprRegionOpensThePanel()
    {
        Launch("de-DE");
        Assert.True(GameObject.Find("PanelForGdpr"));
        Assert.False(GameObject.Find("PrivacyButton"));
    }

    [Fact]
    public void WithoutARegionThePanelAndTheButtonAreHidden()
    {
        Launch("");
        Assert.False(GameObject.Find("PanelForGdpr"));
        Assert.False(GameObject.Find("PrivacyButton"));
    }

    [Fact]
    public void SubmitStoresTheChoiceThatTheNextLaunchShows()
    {
        Launch("en-US");
        var gdpr = Get<Gdpr>("Gdpr");
        gdpr.personalizedToggle.isOn = true;
        gdpr.onSubmit();
        // A personalized choice is stored as 0 and a declined one as 1; onShowToggle sets the
        // toggle from the stored 1 to off, as the next launch does.
        Assert.Equal(0, PlayerPrefs.GetInt("gdpr"));
        gdpr.personalizedToggle.isOn = false;
        gdpr.onSubmit();
        Assert.Equal(1, PlayerPrefs.GetInt("gdpr"));

        gdpr.personalizedToggle.isOn = true;
        gdpr.onShowToggle();
        Assert.False(gdpr.personalizedToggle.isOn);
        Launch("en-US");
        Assert.False(Get<Gdpr>("Gdpr").personalizedToggle.isOn);
    }

    [Fact]
    public void TheServiceAnsweringTrueOpensThePanel()
    {
        UseAdService("true");
        Launch("en-US");
        // The answer comes from a real request, so frames run in real time until the panel
        // appears.
        FramesUntil(() => GameObject.Find("PanelForGdpr"));
        Assert.True(GameObject.Find("PanelForGdpr"));
        Assert.False(GameObject.Find("PrivacyButton"));
    }

    [Fact]
    public void TheServiceAnsweringFalseOutsideAGdprRegionStores88AndLaterLaunchesAskNoMore()
    {
        UseAdService("false");
        Launch("en-US");
        // The default 100 tells an unset key apart from the stored 88.
        FramesUntil(() => PlayerPrefs.GetInt("gdpr", 100) == 88);
        Assert.Equal(88, PlayerPrefs.GetInt("gdpr", 100));
        Assert.False(GameObject.Find("PrivacyButton"));

        string log = Log(() =>
        {
            Launch("en-US");
            FramesUntil(() => false, 50);
        });
        Assert.DoesNotContain("WWW", log);
        Assert.False(GameObject.Find("PrivacyButton"));
    }

    [Fact]
    public void AFailedRequestIsLoggedAndChangesNothing()
    {
        string log = Log(() =>
        {
            Launch("en-US");
            FramesUntil(() => false, 50);
        });
        // With no ad service, the constructor's dead proxy makes the request fail; the error is
        // logged, the privacy button stays and no gdpr value is stored.
        Assert.Contains("WWW Error: ", log);
        Assert.True(GameObject.Find("PrivacyButton"));
        Assert.Equal(100, PlayerPrefs.GetInt("gdpr", 100));
    }
}

public class PromoteGameTests : SceneTest
{
    static bool Promoted() => Get<PromoteGame>("PromoteGame").promotedGame.activeSelf;

    [Fact]
    public void EveryThirdLaunchPromotesTheGameUntilItIsReviewed()
    {
        Launch();
        // Nothing clears PlayerPrefs between launches within a test, so the first two launches
        // hide the promotion and the third shows it.
        Assert.False(Promoted());
        Launch();
        Assert.False(Promoted());
        Launch();
        Assert.True(Promoted());

        GameObject.Find("PromoteGame").SendMessage("finishRevire");
        for (int i = 0; i < 3; i++) Launch();
        Assert.False(Promoted());
    }
}
