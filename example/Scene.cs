// The engine's part of the start: builds the scene in code, as the engine would load it, runs the
// frame loop at real-time pace, and turns headset commands into the stand-ins' input state.
// Art is blank placeholders.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using gg_WEB_REQUEST;
using Interactive360;
using Interactive360.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.XR;

/// <summary>
/// Builds the scene, then drives it: Build must run before Do, View or Find, since those read the
/// objects it creates and the scene it loads.
/// </summary>
public class Scene
{
    /// <summary>
    /// Set by Build; the "look" command turns head or controller, and View reads the video player's
    /// time, speed and volume.
    /// </summary>
    public GameObject rig, head, controller, reticle;
    public VideoPlayer videoPlayer;

    /// <summary>
    /// Read again on each use, so it always gives the current MANAGER instance rather than a copy
    /// taken at build time.
    /// </summary>
    public MANAGER manager => MANAGER.instance;
    /// <summary>The pointer's origin: the controller when one is in use, else the head.</summary>
    public Transform origin => OVRInput.activeController == OVRInput.Controller.None || OVRInput.activeController == OVRInput.Controller.Touchpad ? head.transform : controller.transform;

    /// <summary>
    /// Wires every reference by field name through reflection, adds button listeners by method
    /// name, and only then hands the manager object to Engine.LoadScene.
    /// </summary>
    public static Scene Build(string bucketUrl, int lingua)
    {
        // The input state is static, so it is reset here; otherwise a second build would start
        // with the last run's controller and presence.
        Engine.Reset();
        OVRInput.activeController = OVRInput.Controller.None;
        InputDevices.headsetConnected = InputDevices.userPresent = true;
        var s = new Scene();

        var goManager = new GameObject("MANAGER");
        var mgr = goManager.AddComponent<MANAGER>();
        goManager.AddComponent<JSONParser>();
        goManager.AddComponent<gg_WebRequest>();
        var s3 = goManager.AddComponent<AmazonS3Url>();
        s3.baseUrl = bucketUrl;
        mgr.lingua = lingua;
        // Set writes public or private fields by name; a misspelt name makes Field return null,
        // and SetValue then throws NullReferenceException.
        Set(mgr, "S3", s3);
        Fill(mgr, goManager, "txtLog");

        // Head and controller; recentring turns the rig so the head faces forward.
        s.rig = new GameObject("OVRCameraRig");
        s.head = Child("CenterEyeAnchor", s.rig);
        s.head.AddComponent<Camera>();
        // The position is local to the rig: the controller sits right of, below and ahead of the
        // head.
        s.controller = Child("RightControllerAnchor", s.rig, new Vector3(0.2f, -0.4f, 0.2f));
        var input = s.rig.AddComponent<PlayerInput>();
        Set(input, "goCenterEyeAnchor", s.head);
        Set(input, "goRightControllerAnchor", s.controller);
        // Sets the rig's yaw to rig yaw minus head yaw. With the rig at 0 and the head turned to
        // 90, the rig becomes -90 and the head faces 0 again; rig pitch and roll are dropped.
        InputTracking.recentered = () => s.rig.transform.rotation = Quaternion.Euler(0, s.rig.transform.eulerAngles.y - s.head.transform.eulerAngles.y, 0);
        s.rig.AddComponent<VRTrackingReset>();

        var raycaster = s.head.AddComponent<VREyeRaycaster>();
        // The pointer line hangs off the controller, so it moves with the controller and not with
        // the head.
        raycaster.m_LineRenderer = Child("Pointer", s.controller).AddComponent<LineRenderer>();
        Set(raycaster, "m_Camera", s.head.transform);
        var cameraUI = Child("VRCameraUI", s.head);
        Set(cameraUI.AddComponent<VRCameraUI>(), "m_Canvas", cameraUI.AddComponent<Canvas>());
        Set(mgr, "cvgGaze", cameraUI.AddComponent<CanvasGroup>());
        s.reticle = Child("Reticle", cameraUI);
        Set(raycaster, "m_Reticle", s.reticle.AddComponent<Reticle>());
        // The gaze and reticle fields share one transform.
        Set(mgr, "trGaze", s.reticle.transform);
        Set(mgr, "trReticle", s.reticle.transform);
        mgr.imgHighlightCircle = Child("HighlightCircle", s.reticle).AddComponent<Image>();
        Set(mgr, "m_camera", s.head.transform);

        var fade = Child("Fade", s.head);
        fade.AddComponent<Animator>();
        fade.AddComponent<Fade>();
        mgr.fadeImage = fade.AddComponent<CanvasGroup>();
        mgr.fadeRenderer = Child("FadePlane", s.head).AddComponent<Renderer>();
        var blockPlane = Child("goBlockPlaneNear", s.head);
        Set(mgr, "goBlockPlaneNear", blockPlane);
        Placeholder(Child("Spinner", blockPlane), "spinner").AddComponent<RotateStep>();
        Set(mgr, "goBlackPanel", Placeholder(Child("goBlackPanel", s.head), "black"));

        // Placeholder art.
        mgr.imgIconCircleDefault = new Texture2D(1, 1) { name = "default-circle" };
        // The sprite covers the whole 1x1 texture with its pivot at a corner; the texture's name
        // is what View prints for it.
        mgr.imgIconSingleDefault = Sprite.Create(new Texture2D(1, 1) { name = "default-single" }, new Rect(0, 0, 1, 1), new Vector2(0, 0));
        mgr.imgBgdDefault = new Texture2D(1, 1) { name = "default-background" };

        var background = new GameObject("Background");
        background.AddComponent<Renderer>();
        var bgMgr = background.AddComponent<background_Mgr>();
        mgr.goBackground = background;

        // Hall, gallery and their menus; the two containers hold nothing else.
        var menu = new GameObject("MENU");
        Set(mgr, "MENU", menu);
        var hall = Child("Hall", menu);
        // Hall and gallery share one background manager.
        hall.AddComponent<MenuOrdina>().m_background = bgMgr;
        var gallery = Child("Gallery", menu);
        gallery.AddComponent<GalleryOrdina>().m_background = bgMgr;
        Set(mgr, "goHall", hall);
        Set(mgr, "goGallery", gallery);
        var hallMenu = Child("HallMenu", menu);
        var galleryMenu = Child("GalleryMenu", menu);
        Set(mgr, "goHallMenu", hallMenu);
        Set(mgr, "goGalleryMenu", galleryMenu);
        // Three menu buttons spaced 1.5 apart across the hall menu; the gallery menu gets a single
        // centred one.
        MenuButton("BtnInfo", hallMenu, -1.5f, mgr, "OnBtn_MenuInfoShow");
        MenuButton("BtnDeleteAll", hallMenu, 0f, mgr, "OnBtn_MenuDeleteAllShowPanel");
        MenuButton("BtnExit", hallMenu, 1.5f, mgr, "OnBtn_MenuExit");
        MenuButton("BtnBackToHall", galleryMenu, 0f, mgr, "OnBtn_BackToHall");
        var offline = Placeholder(Child("imgCheckInternet", hallMenu), "offline");
        offline.AddComponent<imgCheckInternet>();

        // Panels sit 4 ahead in the menu's local space; among the panels, only the quit panel is
        // hidden at build time.
        var infoPanel = Child("goInfoAppPanel", menu, new Vector3(0, 0, 4));
        infoPanel.AddComponent<canvasRotataion>().stayVisible = true;
        AddButton("BtnInfoHide", infoPanel, mgr, "OnBtn_MenuInfoHide");
        var deletePanel = Child("goDeleteAllPanel", menu, new Vector3(0, 0, 4));
        Set(deletePanel.AddComponent<LookAxis>(), "target", s.head.transform);
        AddButton("BtnDeleteAllYes", deletePanel, mgr, "OnBtn_MenuDeleteAll");
        AddButton("BtnDeleteAllNo", deletePanel, mgr, "OnBtn_MenuDeleteAllHidePanel");
        var quitPanel = Child("goQuitAppPanel", menu, new Vector3(0, 0, 4));
        AddButton("BtnQuitYes", quitPanel, mgr, "QuitApp");
        quitPanel.SetActive(false);
        var messages = Child("goMessagesPanel", menu, new Vector3(0, 0, 4));
        mgr.goInfoAppPanel = infoPanel;
        mgr.goQuitAppPanel = quitPanel;
        Set(mgr, "goDeleteAllPanel", deletePanel);
        Set(mgr, "goMessagesPanel", messages);

        // Each named Languages field gets a new child of the panel it labels, carrying a component
        // of the field's type.
        var languages = menu.AddComponent<Languages>();
        Fill(languages, quitPanel, "txtConfermaUscita");
        Fill(languages, deletePanel, "txtConfermaEliminazione");
        Fill(languages, infoPanel, "txtInfoSottotitolo", "txtInfoDescrizione");
        Fill(languages, messages, "txtNetworkRiprova", "txtNetworkMancanzaConnessione", "txtNetworkChiudi", "txtNetworkNoConnessione");

        // Player: the clip, its menu and its controls.
        var goVideo = new GameObject("VideoPlayer");
        // The scene and the manager hold the same VideoPlayer, so View reports what the manager
        // plays.
        s.videoPlayer = mgr.videoPlayer = goVideo.AddComponent<VideoPlayer>();
        goVideo.AddComponent<AudioSource>();
        goVideo.AddComponent<VideoPlayer_Mgr>();
        var goPlayer = new GameObject("VideoPlayerController");
        var vpc = goPlayer.AddComponent<VideoPlayerController>();
        Set(mgr, "goVideoPlayer", goPlayer);
        // Fill returns the children it made, in the order of the names, so [0] is the single one
        // asked for.
        var videoMenu = Fill(vpc, goPlayer, "goVideoMenu")[0];
        var controls = vpc.goVideoControllers = Child("goVideoControllers", goPlayer);
        Fill(vpc, videoMenu, "txtCurrentTime", "txtTotalTime", "txtAngle", "imgFiller", "trSeexGaze");
        // The filler starts empty; View lists any enabled image whose fill is below 1.
        vpc.imgFiller.fillAmount = 0;
        // Both spellings of each seek field point at one transform, to the left and right below
        // the menu.
        vpc.tr_SeexSX = vpc.trSeexSX = Child("SeekSX", videoMenu, new Vector3(-2, -2, 5)).transform;
        vpc.tr_SeexDX = vpc.trSeexDX = Child("SeekDX", videoMenu, new Vector3(2, -2, 5)).transform;
        AddButton("BtnSeek", videoMenu, mgr, "OnBtn_VideoSeek");
        // Keys are VideoPlayerController field names and values are manager method names; the two
        // rewind buttons share a handler, and the second fast-forward button calls the speed
        // reset.
        var handlers = new Dictionary<string, string> {
            ["goBtnPlay"] = "OnBtn_VideoPlay", ["goBtnPause"] = "OnBtn_VideoPause",
            ["goBtnVolumeOn"] = "OnBtn_VideoVolumeOn", ["goBtnVolumeOff"] = "OnBtn_VideoVolumeOff",
            ["goBtnBBW"] = "OnBtn_VideoBBW", ["goBtnBBW2"] = "OnBtn_VideoBBW",
            ["goBtnFFW"] = "OnBtn_VideoFFW", ["goBtnFFW2"] = "OnBtn_VideoSpeed0",
        };
        foreach (var pair in handlers) Fill(vpc, controls, pair.Key)[0].AddComponent<Button>().onClick.AddPersistentListener(mgr, pair.Value);
        AddButton("BtnSpeed0", controls, mgr, "OnBtn_VideoSpeed0");
        AddButton("BtnCloseMenu", controls, mgr, "OnBtn_CloseMenu");
        AddButton("BtnBackToGallery", controls, mgr, "OnBtn_BackToGallery");

        // The two item templates: inactive scene objects.
        mgr.goItem1Single = Template("Item1Single", s, languages);
        // The templates are inactive, so View, which lists only objects active in the hierarchy,
        // skips them.
        mgr.goItemCircle = Template("ItemCircle", s, languages);

        Engine.LoadScene(goManager);
        return s;
    }

    /// <summary>
    /// Builds an inactive item: a cover scaled 2 that carries the renderer, the gaze and the main
    /// button, plus an info panel below it and nearer the viewer, whose buttons call the item
    /// itself.
    /// </summary>
    static GameObject Template(string name, Scene s, Languages languages)
    {
        var root = new GameObject(name);
        root.SetActive(false);
        var item = root.AddComponent<Item_Mgr>();
        var cover = Child("Cover", root);
        cover.transform.localScale = Vector3.one * 2f;
        Set(item, "m_renderer", cover.AddComponent<Renderer>());
        cover.GetComponent<Renderer>().sharedMaterial.name = name;
        var gaze = cover.AddComponent<HotspotVideoButtonGaze>();
        Set(gaze, "trGaze", s.reticle.transform);
        Fill(gaze, cover, "cvgIcon");
        cover.AddComponent<Button>().onClick.AddPersistentListener(item, "OnBtn_ItemAction");
        var canvas = Fill(item, root, "m_canvas")[0];
        Fill(item, canvas, "imgCover");
        Fill(item, root, "txtCategoriaTitle");

        var info = Fill(item, root, "goItemInfo")[0];
        info.transform.localPosition = new Vector3(0, -3, -2);
        Fill(item, info, "txtTitolo", "txtSottotitolo", "txtDescrizione", "txtAltreInfo", "imgCategory", "imgDownloadProgress", "txtDownloadProgress");
        Fill(item, info, "goBtnDownloadDisabled")[0].AddComponent<Button>();
        var handlers = new Dictionary<string, string> {
            ["goBtnDownloadStart"] = "OnBtn_InfoDownloadStart", ["goBtnDownloadStop"] = "OnBtn_InfoDownloadStop",
            ["goBtnPlay"] = "OnBtn_InfoPlay", ["goBtnPlayStream"] = "OnBtn_InfoPlayStream",
            ["goBtnDelete"] = "OnBtn_InfoDeleteContentShowBlock",
        };
        foreach (var pair in handlers) Fill(item, info, pair.Key)[0].AddComponent<Button>().onClick.AddPersistentListener(item, pair.Value);
        AddButton("BtnClose", info, item, "OnBtn_InfoClose");
        var deleteBlock = Fill(item, info, "goItemInfoDeleteBlock")[0];
        AddButton("BtnDeleteYes", deleteBlock, item, "OnBtn_InfoDeleteContent");
        AddButton("BtnDeleteNo", deleteBlock, item, "OnBtn_InfoDeleteContentHideBlock");
        (languages.txtConfermaEliminazioneFile ??= new List<TMP_Text>()).Add(Child("txtConfermaEliminazioneFile", deleteBlock).AddComponent<TMP_Text>());
        AddButton("BtnInternetClose", Fill(item, info, "goItemInfoInternetBlock")[0], item, "OnBtn_InfoClose");
        return root;
    }

    // Scene-building helpers.
    static GameObject Child(string name, GameObject parent, Vector3 position = default)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        // The position is local to the parent and defaults to zero.
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// The placeholder's texture name is what View prints as "image &lt;name&gt;".
    /// </summary>
    static GameObject Placeholder(GameObject go, string sprite)
    {
        go.AddComponent<Image>().sprite = Sprite.Create(new Texture2D(1, 1) { name = sprite }, new Rect(0, 0, 1, 1), new Vector2(0, 0));
        return go;
    }

    /// <summary>
    /// A button without a collider: "look" then aims at the button's transform, and "click" calls
    /// its listener.
    /// </summary>
    static void AddButton(string name, GameObject parent, UnityEngine.Object target, string method) =>
        Child(name, parent).AddComponent<Button>().onClick.AddPersistentListener(target, method);

    /// <summary>A menu button that gaze can fill: collider, interactive item and selection slider.</summary>
    static void MenuButton(string name, GameObject parent, float x, UnityEngine.Object target, string method)
    {
        // Placed 3 below and 5 ahead of the parent, at 0.8 scale.
        var go = Child(name, parent, new Vector3(x, -3f, 5f));
        go.transform.localScale = Vector3.one * 0.8f;
        go.AddComponent<Button>().onClick.AddPersistentListener(target, method);
        // The collider is what "look" aims at when it is found in the button's tree.
        go.AddComponent<MeshCollider>();
        go.AddComponent<VRInteractiveItem>();
        var slider = go.AddComponent<SelectionSlider>();
        Set(slider, "m_Interactable", go);
        Fill(slider, go, "m_Slider");
    }

    /// <summary>
    /// Searches instance fields, public or not, on the runtime type; the result is null when no
    /// field has that name.
    /// </summary>
    static FieldInfo Field(object target, string field) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

    /// <summary>Fills each named reference with a blank child object named after the field.</summary>
    static List<GameObject> Fill(Component owner, GameObject parent, params string[] fields)
    {
        var made = new List<GameObject>();
        foreach (var name in fields)
        {
            var f = Field(owner, name);
            var go = Child(name, parent);
            // A GameObject field gets the child itself, a Transform field gets its transform, and
            // any other type gets a new component of that type added to the child.
            object value = f.FieldType == typeof(GameObject) ? go : f.FieldType == typeof(Transform) ? go.transform : go.AddComponent(f.FieldType);
            f.SetValue(owner, value);
            made.Add(go);
        }
        return made;
    }

    // The frame loop.
    readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Clock time, in seconds, at which the next frame may start.
    /// </summary>
    double next;

    /// <summary>One frame, no faster than real time.</summary>
    public void Frame()
    {
        double wait = next - clock.Elapsed.TotalSeconds;
        if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        // Lag is capped at 0.1 s. With deltaTime 0.02, next at 0.5 and the clock at 1.0, next
        // becomes max(0.5, 0.9) + 0.02 = 0.92, so only about five unpaced frames are run to catch
        // up.
        next = Math.Max(next, clock.Elapsed.TotalSeconds - 0.1) + Time.deltaTime;
        Engine.Frame();
    }

    public void Run(float seconds)
    {
        // The frame count is seconds over deltaTime, rounded: 1 s at 0.02 gives 50 frames. A quit
        // ends the loop early.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Application.quitRequested; i++) Frame();
    }

    /// <summary>Runs frames until the condition holds; false when the time ran out first.</summary>
    public bool RunUntil(Func<bool> condition, float maxSeconds = 10f)
    {
        // Time is counted in deltaTime per frame, not by the clock. The condition is checked
        // before each frame and once more after the loop, so a condition met on the last frame
        // still returns true.
        for (float t = 0; t < maxSeconds && !Application.quitRequested; t += Time.deltaTime)
        {
            if (condition()) return true;
            Frame();
        }
        return condition();
    }

    /// <summary>Finds an object by name, or by a path of names such as "Waterfall/goBtnPlay";
    /// an active one first, then a hidden one in a shown panel.</summary>
    public GameObject Find(string path)
    {
        var names = path.Split('/');
        // A candidate's name must equal the last path part, and its ancestors, read root first,
        // must contain the other parts in order, though not necessarily adjacent. Matches rank
        // active, then hidden under an active parent, then the rest; OrderBy is stable, so ties
        // keep Engine.All order.
        return Engine.All.Where(go => go.name == names[^1] && Ancestors(go).Reverse().Select(a => a.name).Aggregate(0, (n, a) => n < names.Length - 1 && a == names[n] ? n + 1 : n) == names.Length - 1)
                         .OrderBy(go => go.activeInHierarchy ? 0 : go.transform.parent?.gameObject.activeInHierarchy == true ? 1 : 2).FirstOrDefault() ?? throw new ArgumentException("no object " + path);
    }

    static IEnumerable<GameObject> Ancestors(GameObject go)
    {
        // Yields ancestors from the nearest parent up to the root.
        for (var t = go.transform.parent; t != null; t = t.parent) yield return t.gameObject;
    }

    /// <summary>
    /// Depth first: the object itself, then each child's subtree in child order.
    /// </summary>
    static T InTree<T>(GameObject go) where T : Component =>
        go.GetComponent<T>() ?? go.transform.Cast<Transform>().Select(c => InTree<T>(c.gameObject)).FirstOrDefault(c => c != null);

    /// <summary>Runs one headset command; false once the app has quit.</summary>
    public bool Do(string line)
    {
        // Splits off only the first word, so the argument keeps inner spaces: "look Hall/My Item"
        // gives "Hall/My Item".
        var words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "look":
                var target = Find(arg);
                // Turns the current origin, which is the head under gaze and the controller
                // otherwise, toward the first collider in the target's tree, or toward the target
                // itself.
                origin.LookAt(((Component)InTree<Collider>(target) ?? target.transform).transform);
                break;
            case "click":
                var button = InTree<Button>(Find(arg)) ?? throw new ArgumentException("no button in " + arg);
                // Listeners run at once, without gaze; an exception that arrives as
                // TargetInvocationException is logged, and the command loop goes on.
                try { button.onClick.Invoke(); } catch (TargetInvocationException e) { UnityEngine.Debug.LogException(e); }
                break;
            // "on" selects the tracked remote, and any other argument returns to gaze.
            case "controller": OVRInput.activeController = arg == "on" ? OVRInput.Controller.RTrackedRemote : OVRInput.Controller.None; break;
            // "back" presses Back, and any other argument presses the index trigger; the press
            // goes down on the next frame and up on the frame after.
            case "press": OVRInput.Press(arg == "back" ? OVRInput.Button.Back : OVRInput.Button.PrimaryIndexTrigger); break;
            case "key": Input.PressKey(Enum.Parse<KeyCode>(arg, true)); break;
            case "headset": InputDevices.userPresent = arg == "on"; break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            // Parsed with the invariant culture, so "0.5" reads the same in every locale; no extra
            // frames follow.
            case "wait": Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return !Application.quitRequested;
            // Ends at once, without running further frames.
            case "quit": Application.Quit(); return false;
            case "": break;
            default: throw new ArgumentException("unknown command " + words[0]);
        }
        // Two frames after every command, so a press both goes down and comes up before View runs.
        Run(2 * Time.deltaTime);
        return !Application.quitRequested;
    }

    /// <summary>The state, then each active object that shows a text, a texture or a fill, with its
    /// path and yaw.</summary>
    public string View()
    {
        var sb = new StringBuilder();
        // One header line; the playback part appears only while the clip plays.
        sb.AppendLine($"state {manager._uiState}  fade {manager.fadeImage.alpha:F2}  online {gg_WebRequest.instance.isOnline}  controller {OVRInput.activeController}" +
                      (videoPlayer.isPlaying ? $"  playing {videoPlayer.time:F1}/{videoPlayer.length:F1}s x{videoPlayer.playbackSpeed}" : "") +
                      $"  volume {videoPlayer.GetComponent<AudioSource>().volume}");
        // Objects are listed in Engine.All order, only those active in the hierarchy.
        foreach (var go in Engine.All.Where(o => o.activeInHierarchy))
        {
            var shows = new List<string>();
            // Newlines are escaped, so each object stays on one output line.
            if (go.GetComponent<TMP_Text>() is TMP_Text text && text.text != "") shows.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
            if (go.GetComponent<Renderer>() is Renderer r && r.enabled && r.sharedMaterial.GetTexture("_MainTex") is Texture tex) shows.Add("texture " + Name(tex));
            if (go.GetComponent<Image>() is Image img && img.enabled && (img.sprite != null || img.fillAmount < 1f))
                shows.Add((img.sprite != null ? "image " + Name(img.sprite.texture) : "image") + (img.fillAmount < 1f ? $" fill {img.fillAmount:F2}" : "") + (img.color.a < 1f ? $" alpha {img.color.a:F2}" : ""));
            // Only partial alpha is listed; fully shown or hidden groups add nothing.
            if (go.GetComponent<CanvasGroup>() is CanvasGroup group && group.alpha > 0.01f && group.alpha < 0.99f) shows.Add($"alpha {group.alpha:F2}");
            if (go.GetComponent<LineRenderer>() is LineRenderer line && line.enabled) shows.Add("pointer line");
            // Only buttons without a renderer are tagged, since covers already show their texture.
            if (go.GetComponent<Button>() != null && go.GetComponent<Renderer>() == null) shows.Add("button");
            if (shows.Count > 0)
                sb.AppendLine($"  {string.Join("/", Ancestors(go).Reverse().Append(go).Select(a => a.name))}  {string.Join(", ", shows)}  yaw {Math.Round(go.transform.eulerAngles.y) % 360}");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Gives "none" for null, the name when set, and width x height otherwise, such as "256x128".
    /// </summary>
    public static string Name(Texture tex) => tex == null ? "none" : tex.name != "" ? tex.name : tex.width + "x" + tex.height;
}
