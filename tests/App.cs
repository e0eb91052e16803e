// Test helper: starts the program as the example does (sample bucket server on a free port, a
// fresh data folder, the example's scene) and reads what it shows.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class App : IDisposable
{
    public static readonly string Bucket = Path.Combine(AppContext.BaseDirectory, "s3");
    public readonly string data;
    public S3Server s3;
    public Scene scene;
    public MANAGER M => MANAGER.instance;

    public App(string data = null)
    {
        this.data = data ?? NewFolder();
        UnityEngine.Debug.output = null;
        UnityEngine.Debug.exceptions.Clear();
    }

    public static string NewFolder() => Path.Combine(Path.GetTempPath(), "g360t" + Guid.NewGuid().ToString("N"));

    /// <summary>Starts on a bucket folder (the sample one by default), or with the server down,
    /// and runs until the first hall is shown, unless told not to wait.</summary>
    public App Start(string bucket = null, int lingua = 0, bool serverDown = false, bool waitForHall = true)
    {
        Application.persistentDataPath = data;
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        if (!serverDown) s3 = new S3Server(bucket ?? Bucket, port);
        scene = Scene.Build("http://127.0.0.1:" + port + "/", lingua);
        if (waitForHall) Assert.True(Shown("HALL", 15));
        return this;
    }

    /// <summary>A copy of the sample bucket with its catalogue edited.</summary>
    public static string EditedBucket(Func<string, string> edit)
    {
        string copy = NewFolder();
        foreach (var file in Directory.GetFiles(Bucket, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(copy, Path.GetRelativePath(Bucket, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        string db = Path.Combine(copy, "db/test/db.json");
        File.WriteAllText(db, edit(File.ReadAllText(db)));
        return copy;
    }

    public void Do(params string[] lines)
    {
        foreach (var line in lines) scene.Do(line);
    }

    public bool Until(Func<bool> condition, float maxSeconds = 10) => scene.RunUntil(condition, maxSeconds);
    /// <summary>Runs until the state is shown with the fade cleared.</summary>
    public bool Shown(string state, float maxSeconds = 10) => Until(() => M._uiState == state && M.fadeImage.alpha == 0f, maxSeconds);

    public GameObject Find(string path) => scene.Find(path);
    public bool Active(string path) => Find(path).activeInHierarchy;
    public string Text(string path) => Find(path).GetComponent<TMP_Text>().text;
    public string Texture(string path) => Scene.Name(Find(path).GetComponent<Renderer>().sharedMaterial.GetTexture("_MainTex"));
    public float Yaw(string path) => Find(path).transform.eulerAngles.y;
    public string[] Children(string path) => Find(path).transform.Cast<Transform>().Select(t => t.name).ToArray();
    public Item_Mgr Item(string title) => Find(title + "/Cover").transform.parent.GetComponent<Item_Mgr>();
    public string Done(string title) => Item(title).myItem.local_content_path.Replace(".mp4", "_DONE.mp4");

    public void OpenGallery(string entry)
    {
        Do("click " + entry);
        Assert.True(Shown("GALLERY"));
    }

    /// <summary>Opens a video's info panel and plays it streamed from the bucket.</summary>
    public void PlayStream(string title)
    {
        Do("click " + title, "click " + title + "/goBtnPlayStream");
        Assert.True(Shown("PLAYER"));
    }

    /// <summary>Opens a video's info panel and downloads it.</summary>
    public void Download(string title)
    {
        Do("click " + title, "click " + title + "/goBtnDownloadStart");
        Assert.True(Until(() => Active(title + "/goBtnPlay")));
    }

    public void Dispose()
    {
        s3?.Dispose();
        Assert.Empty(UnityEngine.Debug.exceptions);
    }
}
