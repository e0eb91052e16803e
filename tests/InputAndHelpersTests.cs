// Jobs 12-15: gaze selection, the controller, languages and the scene's helper behaviours.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InputAndHelpersTests
{
    [Fact]
    public void Gaze_OnAnEntryFillsForTwoSecondsThenClicksIt()
    {
        using var app = new App().Start();
        // After one second of gaze the highlight circle is about half full (0.4 to 0.6), which
        // puts the click at two seconds. The reticle sits 0.4 units from the cover, and the
        // entry's icon has faded in past 0.5.
        app.Do("look 1|HOTSPOT1", "wait 1");
        var cover = app.Find("1|HOTSPOT1/Cover").transform;
        Assert.Equal(0.4f, Vector3.Distance(app.scene.reticle.transform.position, cover.position), 2);
        Assert.InRange(app.M.imgHighlightCircle.fillAmount, 0.4f, 0.6f);
        Assert.True(app.Find("1|HOTSPOT1/cvgIcon").GetComponent<CanvasGroup>().alpha > 0.5f);
        Assert.True(app.Shown("GALLERY", 3));
    }

    [Fact]
    public void Gaze_LookingAwayCancelsAndAMissPutsTheReticleAtItsDefaultDistance()
    {
        using var app = new App().Start();
        app.Do("look 1|HOTSPOT1", "wait 1");
        // Turning the head 90 degrees away stops the fill: no click follows in the next two
        // seconds, the fill resets to 0 and the reticle moves to 5 units from the head.
        app.scene.head.transform.rotation = Quaternion.Euler(0, 90, 0);
        app.Do("wait 2");
        Assert.Equal("HALL", app.M._uiState);
        Assert.Equal(0f, app.M.imgHighlightCircle.fillAmount);
        Assert.Equal(5f, Vector3.Distance(app.scene.reticle.transform.position, app.scene.head.transform.position), 2);

        // Without the fill image, looking away cancels the timed click too, so looking back
        // clicks once, two seconds later.
        var cover = app.Find("1|HOTSPOT1/Cover");
        cover.GetComponent<Interactive360.HotspotVideoButtonGaze>().m_UsingFillImage = false;
        int clicks = 0;
        cover.GetComponent<Button>().onClick.AddListener(() => clicks++);
        app.Do("look 1|HOTSPOT1", "wait 1");
        app.scene.head.transform.rotation = Quaternion.Euler(0, 90, 0);
        app.Do("wait 0.2", "look 1|HOTSPOT1", "wait 1.5");
        // Worked timing: gaze 1 s, away 0.2 s, then back. A count carried over from the first look
        // would reach 2 s inside the 1.5 s wait. Instead there are no clicks at 1.5 s and exactly
        // one by 2.5 s.
        Assert.Equal(0, clicks);
        app.Do("wait 1");
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void Gaze_OnAMenuButtonFillsItsSliderAndClicksIt()
    {
        using var app = new App().Start();
        app.Do("look BtnInfo", "wait 1");
        // Menu buttons fill their own m_Slider instead of the circle: about half at one second,
        // with the panel open within two more.
        Assert.InRange(app.Find("BtnInfo/m_Slider").GetComponent<Slider>().value, 0.4f, 0.6f);
        Assert.True(app.Until(() => app.Active("goInfoAppPanel"), 2));
    }

    [Fact]
    public void Controller_IsTheOriginWithItsLineAndHighlight()
    {
        using var app = new App().Start();
        // With a controller on, it becomes the ray origin in place of the head and its Pointer
        // line is drawn. The highlight circle is shown full at alpha 0.5 instead of filling over
        // time.
        app.Do("controller on", "look 1|HOTSPOT1");
        Assert.True(app.M.hasController);
        Assert.Same(app.scene.controller, app.M.goCurrentController);
        Assert.True(app.Active("Pointer") && app.Find("Pointer").GetComponent<LineRenderer>().enabled);
        Assert.Equal(1f, app.M.imgHighlightCircle.fillAmount);
        Assert.Equal(0.5f, app.M.imgHighlightCircle.color.a);

        // Pointing with the controller never clicks: after 2.5 seconds the state is still HALL.
        // Switching the controller off gives the head back as origin and hides the Pointer.
        app.Do("wait 2.5");
        Assert.Equal("HALL", app.M._uiState);
        app.Do("controller off");
        Assert.False(app.M.hasController);
        Assert.Same(app.scene.head, app.M.goCurrentController);
        Assert.False(app.Active("Pointer"));
    }

    [Fact]
    public void Languages_EnglishLabelsAndInfoTexts()
    {
        // lingua 1 gives the English texts; the default 0 gives the Italian labels checked in
        // VideoTests.
        using var app = new App().Start(lingua: 1);
        Assert.Equal("ARE YOU SURE YOU WANT TO LEAVE?", app.Text("txtConfermaUscita"));
        Assert.Equal("close", app.Text("txtNetworkChiudi"));
        app.OpenGallery("1|HOTSPOT1");
        app.Do("click Waterfall");
        Assert.Equal("ARE YOU SURE YOU WANT TO ERASE\nTHIS CONTENT?", app.Text("Waterfall/txtConfermaEliminazioneFile"));
        Assert.StartsWith("<b>LOCATION:</b> Lake Shore\n<b>DATE:</b> May 2023\n<b>DIMENSION:</b> 1MB", app.Text("Waterfall/txtAltreInfo"));
    }

    [Fact]
    public void SceneHelpers_DoTheirPart()
    {
        using var app = new App();
        Application.persistentDataPath = app.data;
        // Built without Start, nothing listens on port 1, so the scene runs offline. The hall
        // still shows, with the no-internet icon on.
        app.scene = Scene.Build("http://127.0.0.1:1/", 0);
        var spinner = app.Find("Spinner").transform;
        app.scene.Run(0.2f);
        // After 0.2 seconds the spinner has turned, and only by whole 30-degree steps.
        Assert.Equal(0f, spinner.localEulerAngles.z % 30f, 2);
        Assert.NotEqual(0f, spinner.localEulerAngles.z);
        Assert.Equal(new[] { "FadeIn" }, app.Find("Fade").GetComponent<Animator>().triggers);
        // The VR camera canvas takes the largest short sorting order, so it draws over every other
        // canvas.
        Assert.Equal(short.MaxValue, app.Find("VRCameraUI").GetComponent<Canvas>().sortingOrder);
        Assert.True(app.Shown("HALL"));
        Assert.True(app.Find("imgCheckInternet").GetComponent<Image>().enabled);

        app.Do("click BtnInfo");
        // The info panel follows the head lazily: after a 30-degree turn it stays at 0, and after
        // a 60-degree turn it swings to between 50 and 60 within two seconds.
        app.scene.head.transform.rotation = Quaternion.Euler(0, 30, 0);
        app.Do("wait 1");
        Assert.Equal(0f, app.Yaw("goInfoAppPanel"), 1);
        app.scene.head.transform.rotation = Quaternion.Euler(0, 60, 0);
        app.Do("wait 2");
        Assert.InRange(app.Yaw("goInfoAppPanel"), 50f, 60f);

        app.Do("click BtnDeleteAll");
        // The Delete All panel is placed at yaw 180, behind the starting view.
        Assert.Equal(180f, app.Yaw("goDeleteAllPanel"), 1);

        app.Do("pause");
        // Pausing resets the head yaw to 0.
        Assert.Equal(0f, app.scene.head.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void MenuOrdina_SKeySortsTheEntriesByName()
    {
        using var app = new App().Start();
        // Reversing the list, then pressing S, brings the entries back into name order.
        MenuOrdina.instance.listaItems.Reverse();
        app.Do("key S");
        Assert.Equal(new[] { "1|HOTSPOT1", "2|HOTSPOT2" }, MenuOrdina.instance.listaItems.Select(i => i.name));
        MenuOrdina.instance.SetPins();
    }
}
