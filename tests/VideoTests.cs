// Jobs 4-8: the video info panel, download, delete, play and the player's controls.
using System;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using Xunit;

public class VideoTests
{
    [Fact]
    public void InfoPanel_ShowsTheVideosTextsAndClosesTheOneOpenBefore()
    {
        using var app = new App().Start();
        app.OpenGallery("1|HOTSPOT1");
        app.Do("click Waterfall");
        // The title is shown upper-cased. The extra info joins bold label and value lines with
        // "\n", in Italian by default, with the duration as mm:ss.
        Assert.Equal("WATERFALL", app.Text("Waterfall/txtTitolo"));
        Assert.Equal("A walk to the falls", app.Text("Waterfall/txtSottotitolo"));
        Assert.Equal("Water falling over mossy rocks.", app.Text("Waterfall/txtDescrizione"));
        Assert.Equal("<b>LUOGO:</b> Lake Shore\n<b>DATA:</b> May 2023\n<b>DIMENSIONE:</b> 1MB\n<b>DURATA:</b> 00:05", app.Text("Waterfall/txtAltreInfo"));
        Assert.True(app.Active("Waterfall/goBtnDownloadStart"));
        Assert.False(app.Active("Waterfall/goBtnPlay"));

        // Opening a second item's panel closes the first and makes the new item the selected one.
        app.Do("click Old Town");
        Assert.False(app.Active("Waterfall/goItemInfo"));
        Assert.True(app.Active("Old Town/goItemInfo"));
        Assert.Same(app.Item("Old Town"), app.M.selected_item);
    }

    [Fact]
    public void InfoPanel_TooLargeForTheDisk_ShowsNotEnoughSpaceAndTheDisabledButton()
    {
        using var app = new App().Start();
        app.OpenGallery("2|HOTSPOT2");
        app.Do("click Harbour at Night");
        // This clip is judged too large for the free space, so an orange warning is added to its
        // info and the disabled button replaces the start button.
        Assert.Contains("<color=orange>Spazio insufficiente per il download.</color>", app.Text("Harbour at Night/txtAltreInfo"));
        Assert.True(app.Active("Harbour at Night/goBtnDownloadDisabled"));
        Assert.False(app.Active("Harbour at Night/goBtnDownloadStart"));
    }

    [Fact]
    public void Download_ShowsProgressThenPlayAndDelete()
    {
        using var app = new App().Start();
        // At 300,000 bytes per second the download is slow enough to catch progress between 10 and
        // 90 percent. The label is then two digits followed by " %".
        app.s3.throttleBytesPerSecond = 300_000;
        app.OpenGallery("1|HOTSPOT1");
        app.Do("click Waterfall", "click Waterfall/goBtnDownloadStart");
        Assert.True(app.Active("Waterfall/goBtnDownloadStop"));
        Assert.True(app.Until(() => app.Find("Waterfall/imgDownloadProgress").GetComponent<UnityEngine.UI.Image>().fillAmount is > 0.1f and < 0.9f));
        Assert.Matches("^[1-8][0-9] %$", app.Text("Waterfall/txtDownloadProgress"));

        Assert.True(app.Until(() => app.Active("Waterfall/goBtnPlay")));
        // The finished file is saved under the _DONE name and matches the bucket's mp4 byte for
        // byte.
        Assert.Equal(File.ReadAllBytes(Path.Combine(App.Bucket, "res/videos/video1_1700000301.mp4")), File.ReadAllBytes(app.Done("Waterfall")));
        Assert.True(app.Active("Waterfall/goBtnDelete"));
        Assert.False(app.Active("Waterfall/goBtnDownloadStart"));
    }

    [Fact]
    public void Download_OfflineOrCancelled_LeavesNoFile()
    {
        string data = App.NewFolder();
        using (var app = new App(data).Start(serverDown: false))
        {
            // At 100,000 bytes per second, half a second is too short to finish, so Stop lands on
            // a running download. Afterwards neither the plain nor the _DONE file is left.
            app.s3.throttleBytesPerSecond = 100_000;
            app.OpenGallery("1|HOTSPOT1");
            app.Do("click Waterfall", "click Waterfall/goBtnDownloadStart", "wait 0.5", "click Waterfall/goBtnDownloadStop");
            Assert.True(app.Until(() => app.Active("Waterfall/goBtnDownloadStart")));
            Assert.False(File.Exists(app.Item("Waterfall").myItem.local_content_path));
            Assert.False(File.Exists(app.Done("Waterfall")));
        }

        using (var app = new App(data).Start(serverDown: true))
        {
            app.OpenGallery("1|HOTSPOT1");
            app.Do("click Waterfall", "click Waterfall/goBtnDownloadStart");
            // Offline, pressing download shows the item's internet block and leaves the start
            // button in place.
            Assert.True(app.Active("Waterfall/goItemInfoInternetBlock"));
            Assert.True(app.Active("Waterfall/goBtnDownloadStart"));

            // A self-signed certificate is refused for the download.
            using var key = RSA.Create(2048);
            // The certificate is self-signed and valid from a day before to a day after now. Given
            // chain errors, the item's validation callback must return false.
            var certificate = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
            var chain = new X509Chain();
            chain.Build(certificate);
            Assert.False(app.Item("Waterfall").MyRemoteCertificateValidationCallback(null, certificate, chain, SslPolicyErrors.RemoteCertificateChainErrors));
        }
    }

    [Fact]
    public void Delete_AsksThenRemovesTheDownloadedFile()
    {
        using var app = new App().Start();
        app.OpenGallery("1|HOTSPOT1");
        app.Download("Waterfall");
        app.Do("click Waterfall/goBtnDelete");
        // Delete asks first: No closes the question and keeps the file, while Yes removes it and
        // brings back the download button.
        Assert.True(app.Active("Waterfall/goItemInfoDeleteBlock"));
        app.Do("click Waterfall/BtnDeleteNo");
        Assert.False(app.Active("Waterfall/goItemInfoDeleteBlock"));
        Assert.True(File.Exists(app.Done("Waterfall")));

        app.Do("click Waterfall/goBtnDelete", "click Waterfall/BtnDeleteYes");
        Assert.False(File.Exists(app.Done("Waterfall")));
        Assert.True(app.Active("Waterfall/goBtnDownloadStart"));
        Assert.False(app.Active("Waterfall/goBtnPlay"));
    }

    [Fact]
    public void Play_ADownloadedVideo_FollowsTheClipAndReturnsToTheGalleryAtItsEnd()
    {
        using var app = new App().Start();
        app.OpenGallery("1|HOTSPOT1");
        app.Download("Waterfall");
        // Old Town is looked at first, so the yaw of 0 below shows that playback resets the head.
        // The local _DONE file is played, the gallery MENU hides and only the video menu shows.
        app.Do("look Old Town", "click Waterfall/goBtnPlay");
        Assert.True(app.Shown("PLAYER"));
        Assert.Equal(app.Done("Waterfall"), app.scene.videoPlayer.url);
        Assert.True(app.scene.videoPlayer.isPlaying);
        Assert.False(app.Active("MENU"));
        Assert.True(app.Active("goVideoMenu"));
        Assert.False(app.Active("goVideoControllers"));
        Assert.Equal(0f, app.scene.head.transform.eulerAngles.y, 1);

        // At 1.5 s into the 5 s clip, the time shows whole seconds (00:00:01) and the filler is
        // 1.5 / 5 = 0.3.
        app.Until(() => app.scene.videoPlayer.time >= 1.5);
        Assert.Equal("00:00:01", app.Text("txtCurrentTime"));
        Assert.Equal("00:00:05", app.Text("txtTotalTime"));
        Assert.Equal(0.3f, app.Find("imgFiller").GetComponent<UnityEngine.UI.Image>().fillAmount, 1);

        // At the clip's end the app returns to the gallery on its own within six seconds, with the
        // player stopped.
        Assert.True(app.Shown("GALLERY", 6));
        Assert.False(app.scene.videoPlayer.isPlaying);
    }

    [Fact]
    public void Play_Streamed_PreparesTheClipFromTheBucket()
    {
        using var app = new App().Start();
        app.OpenGallery("1|HOTSPOT1");
        app.PlayStream("Old Town");
        // A streamed clip plays from the server URL joined with the video's res path; this one is
        // 20 seconds long.
        Assert.Equal(app.s3.Url + "res/videos/video2_1700000302.mp4", app.scene.videoPlayer.url);
        Assert.Equal(20.0, app.scene.videoPlayer.length, 3);
    }

    /// <summary>
    /// Shared setup: controller on, first gallery open and Old Town streaming. The caller owns the
    /// returned App and disposes it.
    /// </summary>
    static App Playing()
    {
        var app = new App().Start();
        app.Do("controller on");
        app.OpenGallery("1|HOTSPOT1");
        app.PlayStream("Old Town");
        return app;
    }

    [Fact]
    public void PlayerControls_PlayPauseSpeedVolumeAndMenu()
    {
        using var app = Playing();
        var player = app.scene.videoPlayer;
        app.Do("click BtnCloseMenu");
        // Closing the menu hides the controller model. The trigger brings it back together with
        // the video controls.
        Assert.False(app.scene.controller.activeSelf);
        app.Do("press trigger");
        Assert.True(app.scene.controller.activeSelf);
        Assert.True(app.Active("goVideoControllers"));

        app.Do("click goVideoControllers/goBtnPause");
        Assert.False(player.isPlaying);
        app.Do("click goVideoControllers/goBtnPlay");
        Assert.True(player.isPlaying);
        // FFW sets double speed and BtnSpeed0 returns to 1x. The volume buttons set the
        // AudioSource to 0 or 1.
        app.Do("click goBtnFFW");
        Assert.Equal(2f, player.playbackSpeed);
        app.Do("click BtnSpeed0");
        Assert.Equal(1f, player.playbackSpeed);
        app.Do("click goBtnVolumeOff");
        Assert.Equal(0f, player.GetComponent<AudioSource>().volume);
        app.Do("click goBtnVolumeOn");
        Assert.Equal(1f, player.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void PlayerControls_BackTenSecondsAndSeek()
    {
        using var app = Playing();
        var player = app.scene.videoPlayer;
        app.Do("click goBtnFFW");
        // Back-ten-seconds stops at the start: from frame 200 it lands at 0 to 2 and resets the
        // speed to 1x. From 450 it lands near 150, so ten seconds span 300 frames here.
        player.frame = 200;
        app.Do("click goBtnBBW");
        Assert.InRange(player.frame, 0, 2);
        Assert.Equal(1f, player.playbackSpeed);
        player.frame = 450;
        app.Do("click goBtnBBW");
        Assert.InRange(player.frame, 150, 152);

        // SeekSX jumps to the start of the clip. SeekDX jumps to its end, which finishes playback
        // and shows the gallery.
        app.Do("look SeekSX", "click BtnSeek");
        Assert.InRange(player.frame, 0, 2);
        app.Do("look SeekDX", "click BtnSeek");
        Assert.True(app.Shown("GALLERY", 3));
    }
}
