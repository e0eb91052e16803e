// Jobs 1-3: the catalogue at start, the hall, the gallery.
using System.IO;
using System.Linq;
using gg_WEB_REQUEST;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests that pass one data folder to several App runs let the saved catalogue and cached images of
/// one start serve the next.
/// </summary>
public class CatalogueHallGalleryTests
{
    [Fact]
    public void Catalogue_IsFetchedSavedAndParsedAtStart()
    {
        using var app = new App().Start();
        // The catalogue is read from db/test/db.json in the bucket and saved unchanged as
        // SAVEDDATA/db.txt. It parses into three hotspots, the third with three items, and two
        // galleries.
        Assert.True(JSONParser.instance.dbReady);
        Assert.Equal(File.ReadAllText(Path.Combine(App.Bucket, "db/test/db.json")), File.ReadAllText(Path.Combine(app.data, "SAVEDDATA/db.txt")));
        Assert.Equal(new[] { "HOTSPOT1", "HOTSPOT2", "HOTSPOTRESOURCES" }, JSONParser.instance.myDB.hotspots.Select(h => h.id));
        Assert.Equal(3, JSONParser.instance.myDB.hotspots[2].items.Count);
        Assert.Equal(new[] { "GALLERY1", "GALLERY2" }, JSONParser.instance.myDB.gallerys.Select(g => g.id));
    }

    [Fact]
    public void Catalogue_ServerDownOrHtmlReply_UsesTheSavedCopy()
    {
        string data = App.NewFolder();
        // This first run only fills the data folder with the saved catalogue and cached images for
        // the runs below.
        using (new App(data).Start()) { }

        // With the server down, the saved copy is parsed, the cached cover and background load
        // from disk and the no-internet icon is shown.
        using (var app = new App(data).Start(serverDown: true))
        {
            Assert.False(gg_WebRequest.instance.isOnline);
            Assert.True(JSONParser.instance.dbReady);
            Assert.Equal("8x8", app.Texture("1|HOTSPOT1/Cover"));
            Assert.Equal("16x8", app.Texture("Background"));
            Assert.True(app.Find("imgCheckInternet").GetComponent<UnityEngine.UI.Image>().enabled);
        }

        string saved = File.ReadAllText(Path.Combine(data, "SAVEDDATA/db.txt"));
        // An html error page in place of the catalogue is not saved: db.txt keeps its earlier
        // content and the hall is built from it with its usual two entries.
        using (var app = new App(data).Start(App.EditedBucket(db => "<html><body>Error</body></html>")))
        {
            Assert.True(JSONParser.instance.dbReady);
            Assert.Equal(saved, File.ReadAllText(Path.Combine(data, "SAVEDDATA/db.txt")));
            Assert.Equal(new[] { "1|HOTSPOT1", "2|HOTSPOT2" }, app.Children("Hall"));
        }

        // A reply that fails to parse stops the start, and the saved copy stays for the next one.
        using (var app = new App(data).Start(App.EditedBucket(db => db.Substring(0, db.Length / 2)), waitForHall: false))
        {
            // Cutting the catalogue at half its length makes parsing throw. The test waits for
            // that logged exception, then clears the list, because Dispose asserts it is empty.
            Assert.True(app.Until(() => UnityEngine.Debug.exceptions.Count > 0));
            Assert.False(JSONParser.instance.dbReady);
            Assert.Equal(saved, File.ReadAllText(Path.Combine(data, "SAVEDDATA/db.txt")));
            UnityEngine.Debug.exceptions.Clear();
        }

        // A catalogue that merely links to an html page is no error page.
        string linked = App.EditedBucket(db => db.Replace("\"web\": \"\"", "\"web\": \"https://example.com/index.html\""));
        // A catalogue whose "web" value points to an .html address must not be taken for an error
        // page. It is saved, and the link reaches the first item of the third hotspot.
        using (var app = new App(data).Start(linked))
        {
            Assert.Equal(File.ReadAllText(Path.Combine(linked, "db/test/db.json")), File.ReadAllText(Path.Combine(data, "SAVEDDATA/db.txt")));
            Assert.Equal("https://example.com/index.html", JSONParser.instance.myDB.hotspots[2].items[0].external_web);
        }
    }

    [Fact]
    public void Catalogue_NoServerAndNoCopy_GivesAnEmptyHallWithItsMenu()
    {
        // With neither a server nor a saved copy, the catalogue never becomes ready. The hall has
        // no entries, yet its menu stays active.
        using var app = new App().Start(serverDown: true);
        Assert.False(JSONParser.instance.dbReady);
        Assert.Empty(app.Children("Hall"));
        Assert.True(app.Active("HallMenu/BtnInfo"));
    }

    [Fact]
    public void Catalogue_MalformedHotspotOrItem_IsDroppedAlone()
    {
        // The first edit strips "featured" from the Cities hotspot, and only that hotspot leaves
        // the hall. The second gives video3's cover the suffix "x", and that item alone is
        // dropped. The third removes video2's suffix, and that item is kept.
        string bucket = App.EditedBucket(db => db.Replace("\"featured\": false, \"title\": \"Cities\"", "\"title\": \"Cities\"")
                                                 .Replace("covers/video3_1700000203.jpg", "covers/video3_x.jpg")
                                                 .Replace("covers/video2_1700000202.jpg", "covers/video2.jpg"));
        using var app = new App().Start(bucket);
        Assert.Equal(new[] { "1|HOTSPOT1" }, app.Children("Hall"));
        Assert.Equal(new[] { "VIDEO1", "VIDEO2" }, JSONParser.instance.myDB.hotspots.Last().items.Select(i => i.id));
        // A cover name with no "_<timestamp>" is kept as it is, with timestamp 0.
        var video2 = JSONParser.instance.myDB.hotspots.Last().items[1];
        // The local cover path is built as the data folder, then WR/Contents/<hotspot id>/<item
        // id>/videos/<cover file name>.
        Assert.Equal((app.data + "/WR/Contents/HOTSPOTRESOURCES/VIDEO2/videos/video2.jpg", 0), (video2.local_cover_path, video2.local_cover_timestamp));
    }

    [Fact]
    public void Hall_ShowsOneEntryPerHotspotWithItsTitleCoverAndPlace()
    {
        using var app = new App().Start();
        // Hall entries are named "<n>|<hotspot id>", and the third hotspot gets none. The two
        // entries sit at yaw 350 and 10, ten degrees either side of straight ahead, each with its
        // own material.
        Assert.Equal(new[] { "1|HOTSPOT1", "2|HOTSPOT2" }, app.Children("Hall"));
        Assert.Equal("ItemCircle", app.Find("1|HOTSPOT1/Cover").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal("Item1Single", app.Find("2|HOTSPOT2/Cover").GetComponent<Renderer>().sharedMaterial.name);
        Assert.Equal("Nature", app.Text("1|HOTSPOT1/txtCategoriaTitle"));
        Assert.Equal("Cities", app.Text("2|HOTSPOT2/txtCategoriaTitle"));
        Assert.Equal("8x8", app.Texture("1|HOTSPOT1/Cover"));
        Assert.Equal("10x10", app.Texture("2|HOTSPOT2/Cover"));
        Assert.Equal(350f, app.Yaw("1|HOTSPOT1"), 1);
        Assert.Equal(10f, app.Yaw("2|HOTSPOT2"), 1);
        Assert.Equal("16x8", app.Texture("Background"));
        // The background is cached as backgrounds/hall_<timestamp>.jpg, with 1700000000 stored
        // under "background_hall". Gallery covers store their timestamp under the gallery id in
        // the same way.
        Assert.True(File.Exists(Path.Combine(app.data, "backgrounds/hall_1700000000.jpg")));
        Assert.Equal(1700000000, PlayerPrefs.GetInt("background_hall"));
        Assert.True(File.Exists(Path.Combine(app.data, "WR/Contents/HOTSPOT1/GALLERY1/Cover/gallery1.jpg")));
        Assert.Equal(1700000101, PlayerPrefs.GetInt("GALLERY1"));
    }

    [Fact]
    public void Hall_NextStart_ReadsCoversFromDiskAndOfflineWithoutThemShowsTheDefaultIcon()
    {
        string data = App.NewFolder();
        using (new App(data).Start()) { }

        string bucket = App.EditedBucket(db => db);
        // With the bucket's covers and backgrounds deleted, the second start can only show them
        // from the images the first start cached.
        Directory.Delete(Path.Combine(bucket, "res/covers"), true);
        Directory.Delete(Path.Combine(bucket, "res/backgrounds"), true);
        using (var app = new App(data).Start(bucket))
        {
            Assert.Equal("8x8", app.Texture("1|HOTSPOT1/Cover"));
            Assert.Equal("10x10", app.Texture("2|HOTSPOT2/Cover"));
            Assert.Equal("16x8", app.Texture("Background"));
        }

        // With WR removed and the server down, no cover exists anywhere, so each hall entry falls
        // back to the default-circle texture.
        Directory.Delete(Path.Combine(data, "WR"), true);
        using (var app = new App(data).Start(serverDown: true))
        {
            Assert.Equal("default-circle", app.Texture("1|HOTSPOT1/Cover"));
            Assert.Equal("default-circle", app.Texture("2|HOTSPOT2/Cover"));
        }
    }

    [Fact]
    public void Gallery_ShowsTheVideosListingItAndGoesBackToTheHall()
    {
        // A "_" in the data folder is no timestamp suffix.
        using var app = new App(App.NewFolder() + "_1").Start();
        // The data folder name ends in "_1", and the gallery image is still found under
        // WR/Contents, so that suffix is not read as a timestamp.
        app.OpenGallery("1|HOTSPOT1");
        Assert.Equal(new[] { "Waterfall", "Old Town" }, app.Children("Gallery"));
        Assert.Equal("12x12", app.Texture("Waterfall/Cover"));
        Assert.Equal("10x6", app.Texture("Old Town/Cover"));
        // Gallery entries also sit twenty degrees either side of straight ahead, at yaw 340 and
        // 20, and the gallery has its own background image.
        Assert.Equal(340f, app.Yaw("Gallery/Waterfall"), 1);
        Assert.Equal(20f, app.Yaw("Gallery/Old Town"), 1);
        Assert.Equal("14x7", app.Texture("Background"));
        Assert.True(File.Exists(app.data + "/WR/Contents/HOTSPOT1/GALLERY1/galleries/gallery1.jpg"));
        var first = app.Find("Gallery/Waterfall");

        app.Do("click BtnBackToHall");
        Assert.True(app.Shown("HALL"));
        Assert.True(app.Active("1|HOTSPOT1/Cover"));

        app.OpenGallery("1|HOTSPOT1");
        // Reopening the same gallery gives back the very Waterfall object built the first time,
        // not a new one.
        Assert.True(first == app.Find("Gallery/Waterfall"));
    }
}
