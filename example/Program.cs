// The start: serves the sample bucket, builds the scene and runs it, one headset command a line
// on standard input, printing the view after each. Settings: GALLERY_S3_PORT (the bucket's port
// on 127.0.0.1), GALLERY_DATA (persistentDataPath), GALLERY_LANGUAGE (0 Italian, 1 English).
using System;
using System.IO;
using UnityEngine;

static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) is string v && v != "" ? v : fallback;

Application.persistentDataPath = Setting("GALLERY_DATA", Path.Combine(Path.GetTempPath(), "gallery360"));
using var s3 = new S3Server(Path.Combine(AppContext.BaseDirectory, "s3"), int.Parse(Setting("GALLERY_S3_PORT", "9360")));
var scene = Scene.Build(s3.Url, int.Parse(Setting("GALLERY_LANGUAGE", "0")));
for (string line; (line = Console.ReadLine()) != null;)
{
    bool running = scene.Do(line);
    Console.WriteLine("> " + line);
    Console.Write(scene.View());
    if (!running) break;
}
