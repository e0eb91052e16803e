// Jobs 9-11: the controller's Back button, the app menu, taking the headset off and on.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// These tests lean on shared static state such as Application.quitRequested, PlayerPrefs and
/// MANAGER.instance. That only works because the assembly turns off parallel test runs.
/// </summary>
public class AppTests
{
    [Fact]
    public void Back_StepsUpOneLevelAndAsksToQuitInTheHall()
    {
        // Disposing the App stops the bucket server and asserts that the scene logged no
        // exception, so each test ends with that check.
        using var app = new App().Start();
        // With a controller on, Back first closes the open info panel instead of leaving the hall,
        // so the quit flag stays false.
        app.Do("controller on", "click BtnInfo", "press back");
        Assert.False(app.Active("goInfoAppPanel"));
        Assert.False(Application.quitRequested);

        // Back climbs one level per press: from the player it stops the clip and shows the
        // gallery, then the hall, and only in the hall does it request quitting.
        app.OpenGallery("1|HOTSPOT1");
        app.PlayStream("Old Town");
        app.Do("press back");
        Assert.False(app.scene.videoPlayer.isPlaying);
        Assert.True(app.Shown("GALLERY"));
        app.Do("press back");
        Assert.True(app.Shown("HALL"));
        app.Do("press back");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Back_WithoutAController_DoesNothing()
    {
        using var app = new App().Start();
        app.OpenGallery("1|HOTSPOT1");
        // The one-second wait gives a delayed transition time to happen, so the unchanged GALLERY
        // state shows that Back really was ignored.
        app.Do("press back", "wait 1");
        Assert.Equal("GALLERY", app.M._uiState);
    }

    [Fact]
    public void AppMenu_InfoDeleteAllAndExit()
    {
        using var app = new App().Start();
        app.OpenGallery("1|HOTSPOT1");
        app.Download("Waterfall");
        // The _DONE path is taken while the Waterfall item still exists, because Delete All is
        // checked against it later.
        string done = app.Done("Waterfall");
        app.Do("click BtnBackToHall");
        Assert.True(app.Shown("HALL"));

        app.Do("click BtnInfo");
        Assert.True(app.Active("goInfoAppPanel"));
        // While the info panel is open, the hall entry's cover collider is off so nothing behind
        // the panel can be picked; hiding the panel turns it back on.
        Assert.False(app.Find("1|HOTSPOT1/Cover").GetComponent<Collider>().enabled);
        app.Do("click BtnInfoHide");
        Assert.True(app.Find("1|HOTSPOT1/Cover").GetComponent<Collider>().enabled);

        app.Do("click BtnDeleteAll");
        Assert.True(app.Active("goDeleteAllPanel"));
        app.Do("click BtnDeleteAllNo");
        Assert.False(app.Active("goDeleteAllPanel"));
        // Only the Yes answer deletes: the downloaded file, the WR folder and the backgrounds
        // folder are all gone afterwards.
        app.Do("click BtnDeleteAll", "click BtnDeleteAllYes");
        Assert.False(app.Active("goDeleteAllPanel"));
        Assert.False(File.Exists(done));
        Assert.False(Directory.Exists(Path.Combine(app.data, "WR")));
        Assert.False(Directory.Exists(Path.Combine(app.data, "backgrounds")));

        // The caches fill again on the next visits.
        app.OpenGallery("2|HOTSPOT2");
        Assert.True(File.Exists(app.Item("Old Town").myItem.local_cover_path));
        app.Do("click BtnBackToHall");
        Assert.True(app.Shown("HALL"));
        Assert.True(File.Exists(Path.Combine(app.data, "backgrounds/hall_1700000000.jpg")));

        app.Do("click BtnQuitYes");
        Assert.True(Application.quitRequested);
        // The flag is reset by hand so that BtnExit is shown to request quitting on its own.
        Application.quitRequested = false;
        app.Do("click BtnExit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Headset_OffFiveSecondsPausesAndOnAgainRebuildsTheHall()
    {
        using var app = new App().Start();
        app.OpenGallery("1|HOTSPOT1");
        // After 4 seconds off, the state is still GALLERY; at 5.5 seconds it is PAUSE. So the
        // limit lies between those, and the open Waterfall panel is closed on pausing.
        app.Do("click Waterfall", "look Old Town", "headset off", "wait 4");
        Assert.Equal("GALLERY", app.M._uiState);
        app.Do("wait 1.5");
        Assert.Equal("PAUSE", app.M._uiState);
        Assert.True(app.Active("goBlackPanel"));
        Assert.False(app.Active("Waterfall/goItemInfo"));

        // Putting the headset back on rebuilds the hall: no gallery stays selected and the black
        // panel goes. The head yaw also returns to 0 even though Old Town was looked at before.
        app.Do("headset on");
        Assert.True(app.Shown("HALL"));
        Assert.Null(app.M.selected_gallery);
        Assert.False(app.Active("goBlackPanel"));
        Assert.Equal(0f, app.scene.head.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void Headset_OffBrieflyChangesNothingAndOffDuringPlaybackStopsTheClip()
    {
        using var app = new App().Start();
        app.OpenGallery("1|HOTSPOT1");
        // Each off period of 4.5 seconds stays under the limit, and the on period between them
        // restarts the count, so 9 seconds off in total still leaves GALLERY.
        app.Do("headset off", "wait 4.5", "headset on", "wait 1", "headset off", "wait 4.5");
        Assert.Equal("GALLERY", app.M._uiState);

        app.Do("headset on");
        app.PlayStream("Old Town");
        app.Do("headset off", "wait 5.5");
        Assert.Equal("PAUSE", app.M._uiState);
        Assert.False(app.scene.videoPlayer.isPlaying);
    }
}
