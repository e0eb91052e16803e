/*
 * Downloads the content catalogue as JSON, keeps a local copy of it, and turns it into a tree of
 * hotspots, items and galleries in myDB. DownloadServerData fetches the text through the shared
 * web request helper. If the reply is empty or looks like markup, it falls back to the cached
 * db.txt. It then runs ParseMenuElements and rewrites the cache only after parsing.
 * ParseMenuElements builds remote paths from the catalogue's base folder and local paths under the
 * persistent data folder, creating folders as it goes and checking local paths with
 * IsInsideFolder. The public results are myDB and the dbReady flag.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;

public class JSONParser : MonoBehaviour {
    #region INSTANCE
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one returned, and anything reading it
    /// before that sees null.
    /// </summary>
    public static JSONParser instance;
    private void Awake()
    {
        instance = this;
    }
    #endregion

    #region VARIABLES
    /// <summary>
    /// When true, DownloadServerData fetches URL_TEST_DB and ignores URL_DB_USED.
    /// </summary>
    public bool isTest = true;
    [HideInInspector] public string URL_S3_DB = "db/release/db.json";
    [HideInInspector] public string URL_S3_DB_TEST = "db/test/db.json";
    [HideInInspector] public string URL_S3_DB_PRERELEASE = "db/beta/db.json";
    /// <summary>
    /// Relative catalogue path used when isTest is false. If it is left empty, it is set to
    /// URL_S3_DB on the next download, and a value chosen earlier is kept across downloads.
    /// </summary>
    [HideInInspector] public string URL_DB_USED = "";
    /// <summary>
    /// Being static, it is shared by every instance and not serialized into the Inspector; this is
    /// the path isTest selects.
    /// </summary>
    static  string URL_TEST_DB = "db/test/db.json";
    /// <summary>
    /// False from the start of DownloadServerData until the catalogue has parsed. It stays false
    /// when neither the server nor the cache gives data.
    /// </summary>
    public bool dbReady;

    // Starts as an empty catalogue with the default background, so a first start with no
    // catalogue still builds an empty hall.
    public db_data myDB = new db_data { homeBgDefault = true };
    #endregion

    #region FLOW
    void Start(){
    }
    #endregion

    #region PARSE
    /// <summary>
    /// Coroutine, so it has to be started with StartCoroutine or yielded from another coroutine. It
    /// waits for the request, picks the text to parse, parses it, and only then stores the server
    /// reply as db.txt.
    /// </summary>
    public IEnumerator DownloadServerData()
    {
        dbReady = false;
        if (!Directory.Exists(Application.persistentDataPath + "/SAVEDDATA/")) {
            Directory.CreateDirectory(Application.persistentDataPath + "/SAVEDDATA/");
        }

        string jsonData = "";
        if (string.IsNullOrEmpty(URL_DB_USED)) {
            URL_DB_USED = URL_S3_DB;
        }
        string returned_text = "";
        string localFile = Application.persistentDataPath + "/SAVEDDATA/db.txt";
        string url2download;
        if (!isTest){
            url2download = AmazonS3Url.instance.prepareRequest(URL_DB_USED);
        }
        else{
            url2download = AmazonS3Url.instance.prepareRequest(URL_TEST_DB);
        }

        Debug.Log("<color=yellow>Scarico il DB:</color> " + url2download);
        // The callback is the only place returned_text is filled; if GetText never calls it, the
        // text stays empty and the cached copy is used instead.
        yield return StartCoroutine(gg_WEB_REQUEST.gg_WebRequest.instance.GetText(url2download, (string value) =>
        {
            returned_text = value;
        }));

        // Records whether jsonData came from the server; the same flag later decides whether the
        // cache file is rewritten.
        bool loadFromNet = true;
        if (string.IsNullOrEmpty(returned_text)) { 
            // Documento NON trovato 
            Debug.LogError("Errore di connessione col server!\n" + url2download);
            loadFromNet = false;

        } else { // Documento trovato 
            // A reply that starts with a tag is taken as an error page, not JSON, and is not
            // allowed to overwrite the cached copy.
            if (!returned_text.TrimStart().StartsWith("<")){
                if (Application.isEditor) {
                    Debug.Log("<color=green>Dati scaricati da WEB! e salvati in " + Application.persistentDataPath + "/SAVEDDATA/db.txt </color>");
                }
                jsonData = returned_text;
            }
            else{
                Debug.LogError("Il server risponde " + returned_text);
                loadFromNet = false;
            }
        }

        // Example: offline with a cached db.txt, the cached text is parsed and the cache stays as
        // it was. Offline with no cache, the coroutine ends here with dbReady false and myDB
        // unchanged.
        if (loadFromNet == false) {
            // Controllo se esiste il file per caricare i dati precedentemente salvati 
            if (File.Exists(localFile)) {
                if (Application.isEditor) {
                    Debug.Log("<color=green>Dati caricati da FILE!</color>\n" + localFile);
                }
                jsonData = File.ReadAllText(localFile);
            } else{
                // DOPPIA ECCEZIONE 
                if (Application.isEditor) {
                    Debug.Log("<color=green>Nessun BD locale!</color>");
                }
                yield break;
            }
        }

        // Yielding the enumerator runs the parse as a nested step of this coroutine; the parse
        // itself is synchronous and then waits one frame.
        yield return ParseMenuElements(jsonData);
        // The cache is replaced only once the reply has parsed, so a broken reply keeps the
        // previous copy as the fallback for the next run.
        if (loadFromNet) {
            File.WriteAllText(localFile, returned_text);
        }
        dbReady = true;
    }

    /// <summary>
    /// Replaces myDB with a new catalogue built from the JSON text. All the work runs before the
    /// single yield at the end. A failure inside one hotspot, item or gallery is logged and only
    /// that entry is skipped. Failures in the top-level fields are not caught here.
    /// </summary>
    IEnumerator ParseMenuElements(string _jsonData)
    {
        // homeBgDefault and the lists now come from the db_data constructor, not from the field
        // initializer of myDB.
        myDB = new db_data();
        hotspot h = new hotspot();
        gallery g = new gallery();
        item i = new item();

        JSONNode blob = JSON.Parse(_jsonData);

        myDB.updated = (int)blob["updated"];
        myDB.version = (string)blob["fileVersion"];
        myDB.resourceBasePath = "https://" + blob["resourceBasePath"].Value.Replace("https://","").Split('/')[0];
        myDB.resourceBaseFolder = blob["resourceBasePath"].Value.Replace("https://","").Substring(blob["resourceBasePath"].Value.Replace("https://", "").IndexOf("/") + 1);
        // bool.Parse accepts only "true" or "false" in any case; any other value throws outside
        // the per-entry catches.
        myDB.homeBgDefault = bool.Parse((string)blob["homeBgDefault"]);
        // A default background leaves both paths empty. Otherwise the same relative path gives the
        // remote path under resourceBaseFolder and the local path under the persistent data
        // folder.
        myDB.homeBgPath = (myDB.homeBgDefault) ? ("") : (myDB.resourceBaseFolder + blob["homeBgPath"].Value);
        myDB.homeBgLocalPath = (myDB.homeBgDefault) ? ("") : (Application.persistentDataPath + "/" + blob["homeBgPath"].Value);
        // A background path that resolves outside the persistent data folder, for example through
        // "../", falls back to the default background instead of failing the parse.
        if (!myDB.homeBgDefault && !IsInsideFolder(myDB.homeBgLocalPath, Application.persistentDataPath)) {
            Debug.LogError("Percorso dello sfondo non valido: " + myDB.homeBgLocalPath);
            myDB.homeBgDefault = true;
            myDB.homeBgPath = "";
            myDB.homeBgLocalPath = "";
        }
        // Creates the folder part of the local background path, cut at its last "/".
        if(!myDB.homeBgDefault && !Directory.Exists(myDB.homeBgLocalPath)){
            Directory.CreateDirectory(myDB.homeBgLocalPath.Substring(0, myDB.homeBgLocalPath.LastIndexOf('/')));
        }
        myDB.shareText = (string)blob["shareText"];

        // Each hotspot is read in its own try, so a failure drops that hotspot with all its items
        // and the loop moves on. Each entry is parsed again from its own text, so the code works
        // on a separate node tree.
        JSONArray hotspotsArray = blob["hotspots"].AsArray;
        for (int j = 0; j < hotspotsArray.Count; j++) {
            try{
                h = new hotspot();

                JSONNode hotspotString = JSON.Parse(hotspotsArray[j].ToString());
                h.id = (string)hotspotString["id"];
                h.type = (string)hotspotString["type"];
                h.info_featured = bool.Parse((string)hotspotString["info"]["featured"]);
                h.info_title = (string)hotspotString["info"]["title"];
                // priority arrives as a string and is parsed, so a non-numeric value throws and
                // drops the whole hotspot.
                h.position_priority = int.Parse((string)hotspotString["position"]["priority"]);
                h.position_override = bool.Parse((string)hotspotString["position"]["coordinates"]["override-priority"]);
                h.position_h_angle = (float)hotspotString["position"]["coordinates"]["horizontal-angle"];
                h.position_v_angle = (float)hotspotString["position"]["coordinates"]["vertical-angle"];

                JSONArray resourceArray = hotspotString["resources"].AsArray;
                // Each item has its own try, so a bad item is logged and left out while the
                // hotspot keeps its other items. The item is added only at the end of the try, so
                // a failure midway adds nothing, though folders created before it stay on disk.
                for (int e = 0; e < resourceArray.Count; e++) {
                    try{
                        i = new item();

                        JSONNode itemString = JSON.Parse(resourceArray[e].ToString());
                        i.type = (string)itemString["type"];
                        i.id = (string)itemString["id"];
                        i.title = (string)itemString["title"];
                        // Items of type "gallery" carry only id, title, priority and cover data.
                        // The text, info, shot, content and external fields are read only for
                        // other types and otherwise keep their constructor values.
                        if (i.type != "gallery") {
                            i.subtitle = (string)itemString["subtitle"];
                        }
                        if (i.type != "gallery") {
                            i.info_description = (string)itemString["info"]["description"];
                        }
                        if (i.type != "gallery") {
                            i.info_length = itemString["info"]["length"].Value;
                        }
                        if (i.type != "gallery") {
                            i.info_4k = (bool)itemString["info"]["4k"];
                        }
                        if (i.type != "gallery") {
                            i.info_mb = (int)itemString["info"]["mb"];
                        }
                        if (i.type != "gallery") {
                            i.shot_author = (string)itemString["info"]["shot"]["author"];
                        }
                        if (i.type != "gallery") {
                            i.shot_desctiption = (string)itemString["info"]["shot"]["geo"]["description"];
                        }
                        if (i.type != "gallery") {
                            i.shot_latitude = (string)itemString["info"]["shot"]["geo"]["latitude"];
                        }
                        if (i.type != "gallery") {
                            i.shot_longitude = (string)itemString["info"]["shot"]["geo"]["longitude"];
                        }
                        if (i.type != "gallery") {
                            i.shot_month = (string)itemString["info"]["shot"]["month"];
                        }
                        if (i.type != "gallery") {
                            i.shot_year = (string)itemString["info"]["shot"]["year"];
                        }
                        if (i.type != "gallery") {
                            i.info_suggestedfov = (int)itemString["info"]["suggestedfov"];
                        }
                        i.priority = (string)itemString["priority"];
                        if (i.type != "gallery") {
                            i.remote_content_path = myDB.resourceBaseFolder + itemString["remotePathGO"].Value;
                        }
                        if (i.type != "gallery") {
                            i.remote_contentstr_path = myDB.resourceBaseFolder + itemString["remotePathStream"].Value;
                        }
                        if (i.type != "gallery") {
                            // The local folder mirrors the remote folder under the hotspot and
                            // item ids. For remotePathGO "v/a/video_123.mp4", hotspot "H1" and
                            // item "I1", it is ".../WR/Contents/H1/I1/v/a". A remotePathGO with no
                            // "/" gives LastIndexOf -1, so Substring throws and the item is
                            // dropped.
                            i.local_folder = Application.persistentDataPath + "/WR/Contents/" + h.id + "/" + i.id + "/" + itemString["remotePathGO"].Value.Substring(0, itemString["remotePathGO"].Value.LastIndexOf("/"));
                        }else{
                            i.local_folder = Application.persistentDataPath + "/WR/Contents/" + h.id + "/" + i.id + "/Cover";
                        }

                        // Checked before the folder is created, so an id or path that climbs out
                        // with ".." throws and drops the item before anything is created on disk.
                        if (!IsInsideFolder(i.local_folder, Application.persistentDataPath + "/WR/Contents/")) {
                            throw new ArgumentException("Percorso locale non valido: " + i.local_folder);
                        }
                        if (!Directory.Exists(i.local_folder)) {
                            Directory.CreateDirectory(i.local_folder);
                        }
                        if (i.type != "gallery") {
                            // Keeps the remote file name, so "v/a/video_123.mp4" gives
                            // local_folder + "/video_123.mp4".
                            i.local_content_path = i.local_folder + "/" + itemString["remotePathGO"].Value.Split('/')[itemString["remotePathGO"].Value.Split('/').Length - 1];
                        }
                        if (i.type != "gallery") {
                            // Expects a name like "video_123.mp4" and keeps "123". A name with no
                            // "_" keeps the empty timestamp.
                            if (itemString["remotePathGO"].Value.Split('_').Length > 1) {
                                i.local_content_timestamp = itemString["remotePathGO"].Value.Split('_')[1].Split('.')[0];
                            }
                        }
                        // The cover goes into the item's local folder under the last segment of
                        // coverPath, whatever folders coverPath names.
                        i.remote_cover_path = myDB.resourceBaseFolder + itemString["coverPath"].Value;
                        i.local_cover_path = i.local_folder + "/" + itemString["coverPath"].Value.Split('/')[itemString["coverPath"].Value.Split('/').Length - 1];

                        // Strips the "_<timestamp>" suffix so the local cover file keeps one name
                        // across versions. For example ".../cover_17.jpg" becomes ".../cover.jpg"
                        // with timestamp 17. The path is cut at its last "_", the one in the file name.
                        if (itemString["coverPath"].ToString().Split('_').Length > 1) {
                            i.local_cover_path = i.local_cover_path.Substring(0, i.local_cover_path.LastIndexOf('_')) + i.local_cover_path.Substring(i.local_cover_path.LastIndexOf('.'));
                            i.local_cover_timestamp = int.Parse(((string)itemString["coverPath"]).Split('_')[1].Split('.')[0]);
                        }

                        // A coverPath with no "_" keeps timestamp 0.
                        if (itemString["coverPath"].Value.Split('_').Length > 1) {
                            i.local_cover_timestamp = int.Parse(itemString["coverPath"].Value.Split('_')[1].Split('.')[0]);
                        }
                        // Rechecks the final file paths, since the cover and content file names
                        // come from the catalogue apart from the folder. A gallery item has no
                        // content path, so only its cover is checked.
                        if (!IsInsideFolder(i.local_cover_path, Application.persistentDataPath + "/WR/Contents/") ||
                            (i.type != "gallery" && !IsInsideFolder(i.local_content_path, Application.persistentDataPath + "/WR/Contents/"))) {
                            throw new ArgumentException("Percorso locale non valido: " + i.local_folder);
                        }
                        if (i.type != "gallery") {
                            i.external_facebook = (string)itemString["external"]["facebooklink"];
                        }
                        if (i.type != "gallery") {
                            i.external_web = (string)itemString["external"]["web"];
                        }
                        if (i.type != "gallery") {
                            i.external_youtube = (string)itemString["external"]["youtubelink"];
                        }

                        // Tags and gallery links are copied in order with each duplicate kept
                        // once, so ["a","b","a"] gives ["a","b"]. Gallery items get neither list.
                        if (i.type != "gallery") {
                            JSONArray tagsArray = itemString["tags"].AsArray;
                            for (int t = 0; t < tagsArray.Count; t++) {
                                if (!i.tags.Contains((string)tagsArray[t])) {
                                    i.tags.Add((string)tagsArray[t]);
                                }
                            }
                            tagsArray = itemString["gallery"].AsArray;
                            for (int t = 0; t < tagsArray.Count; t++) {
                                if (!i.item_galleries.Contains((string)tagsArray[t])) {
                                    i.item_galleries.Add((string)tagsArray[t]);
                                }
                            }
                        }

                        h.items.Add(i);

                    }catch(Exception ex){
                        Debug.LogError("Problemi a creare 1 item: " + resourceArray[e].ToString()+"\n"+ex.Message);
                    }
                }

                // Added after its items loop, so a hotspot whose items all failed still appears,
                // with an empty items list.
                myDB.hotspots.Add(h);
            }catch(Exception ex){
                Debug.LogError("Problemi a creare 1 hotspot: " + hotspotsArray[j].ToString() + "\n" + ex.Message);
            }
        }



        // Galleries go into their own list after the hotspots. As with hotspots, a bad entry is
        // logged and skipped.
        JSONArray galleriesArray = blob["galleries"].AsArray;
        for (int j = 0; j < galleriesArray.Count; j++) {
            try {
                g = new gallery();

                JSONNode galleryString = JSON.Parse(galleriesArray[j].ToString());
                g.id = (string)galleryString["id"];
                g.name = (string)galleryString["name"];
                g.backgroundPath = myDB.resourceBaseFolder + (string)galleryString["backgroundPath"];
                // The local background sits in the matching hotspot folder. Id "GALLERY1" gives
                // ".../WR/Contents/HOTSPOT1/GALLERY1/" followed by backgroundPath.
                g.backgroundLocalPath = Application.persistentDataPath + "/WR/Contents/" + g.id.Replace("GALLERY","HOTSPOT") + "/" + g.id + "/" + (string)galleryString["backgroundPath"];
                if (!IsInsideFolder(g.backgroundLocalPath, Application.persistentDataPath + "/WR/Contents/")) {
                    throw new ArgumentException("Percorso locale non valido: " + g.backgroundLocalPath);
                }
                // The folder is taken and created before the timestamp is stripped. Stripping then
                // changes only the file name, as long as the last "_" is in that name.
                string foldername = g.backgroundLocalPath.Substring(0,g.backgroundLocalPath.LastIndexOf('/'));
                if(!Directory.Exists(foldername)){
                    Directory.CreateDirectory(foldername);
                }
                g.backgroundTimestamp = 0;
                // As with item covers, "bg_5.jpg" becomes "bg.jpg" with backgroundTimestamp 5, and
                // the shortened path is checked again. Without a "_" the timestamp stays 0.
                if (galleryString["backgroundPath"].ToString().Split('_').Length > 1){
                    g.backgroundLocalPath = g.backgroundLocalPath.Substring(0, g.backgroundLocalPath.LastIndexOf('_')) + g.backgroundLocalPath.Substring(g.backgroundLocalPath.LastIndexOf('.'));
                    g.backgroundTimestamp = int.Parse(((string)galleryString["backgroundPath"]).Split('_')[1].Split('.')[0]);
                    if (!IsInsideFolder(g.backgroundLocalPath, Application.persistentDataPath + "/WR/Contents/")) {
                        throw new ArgumentException("Percorso locale non valido: " + g.backgroundLocalPath);
                    }
                }
                g.description = (string)galleryString["description"];
               
                myDB.gallerys.Add(g);
            }catch(Exception ex){
                Debug.LogError("Problemi a creare 1 gallery: " + galleriesArray[j].ToString() + "\n" + ex.Message);
            }
        }

        // Drops the last working objects, forces a garbage collection and unloads unused assets
        // before handing back control for one frame.
        i = null;
        h = null;

        GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return null;
    }

    /// <summary>
    /// Resolves both paths with Path.GetFullPath, so ".." segments are applied first, then requires
    /// the result to start with the base folder plus a separator. The separator stops a sibling
    /// such as ".../ContentsX" from matching ".../Contents", and the base folder itself does not
    /// count as inside. The comparison is ordinal and case-sensitive. A path that GetFullPath
    /// rejects returns false.
    /// </summary>
    private static bool IsInsideFolder(string path, string baseFolder)
    {
        try {
            string full = Path.GetFullPath(path);
            string root = Path.GetFullPath(baseFolder).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.Ordinal);
        } catch (Exception) {
            return false;
        }
    }
    #endregion

    #region MODELS
    /// <summary>
    /// Root of the parsed catalogue. The constructor leaves homeBgDefault false and
    /// resourceBaseFolder, the background paths and shareText null. Only the field initializer in
    /// JSONParser starts homeBgDefault as true.
    /// </summary>
    public class db_data{
        public long updated;
        public string version;
        public string resourceBasePath;
        public string resourceBaseFolder;
        public bool homeBgDefault;
        public string homeBgPath;
        public string homeBgLocalPath;
        public List<hotspot> hotspots;
        public List<gallery> gallerys;
        public string shareText;

        public db_data(){
            updated = 0;
            version = "";
            resourceBasePath = "";
            hotspots = new List<hotspot>();
            gallerys = new List<gallery>();
        }
    }
    /// <summary>
    /// One hotspot with its priority, angles and items. Every field starts empty or zero. Print
    /// logs the values together with the size of both lists.
    /// </summary>
    public class hotspot{
        public string id;
        public string type;
        public bool info_featured;
        public string info_title;
        public int position_priority;
        public bool position_override;
        public float position_h_angle;
        public float position_v_angle;
        public List<item> items;
        public List<item_gallery> items_gallery;
        public hotspot(){
            id = "";
            type = "";
            info_featured = false;
            info_title = "";
            position_priority = 0;
            position_override = false;
            position_h_angle = 0;
            position_v_angle = 0;
            items = new List<item>();
            items_gallery = new List<item_gallery>();
        }
        public void Print(){
            Debug.Log("***************\n" +
                       "*    HOTSPOT     *\n" +
                       "id = " + id + "\n" +
                       "type = " + type + "\n" +
                       "info_featured = " + info_featured.ToString() + "\n" +
                       "info_title = " + info_title + "\n" +
                       "position_priority = " + position_priority + "\n" +
                       "position_override = " + position_override.ToString() + "\n" +
                       "position_h_angle = " + position_h_angle + "\n" +
                       "position_v_angle = " + position_v_angle + "\n" +
                       "items_count = " + items.Count + "\n" +
                       "items_gallery_count = " + items_gallery.Count + "\n" +
                       "***************");
        }
    }
    /// <summary>
    /// One resource of a hotspot. Strings start empty rather than null, so fields the parser skips
    /// for gallery items read as "" and their lists as empty. The parser does not set
    /// local_content_downloaded.
    /// </summary>
    public class item{
        public string id;
        public string type;
        public string title;
        public string subtitle;
        public string info_description;
        public string info_length;
        public bool info_4k;
        public int info_mb;
        public string shot_author;
        public string shot_desctiption;
        public string shot_latitude;
        public string shot_longitude;
        public string shot_month;
        public string shot_year;
        public int info_suggestedfov;
        public string priority;
        public string remote_content_path;
        public string remote_contentstr_path;
        public string local_content_timestamp;
        public string local_content_path;
        public string local_folder;
        public bool local_content_downloaded;
        public string remote_cover_path;
        public string local_cover_path;
        public int local_cover_timestamp;
        public string external_facebook;
        public string external_web;
        public string external_youtube;
        public List<string> tags;
        public List<string> item_galleries;
        public item(){
            id = "";
            type = "";
            title = "";
            subtitle = "";
            info_description = "";
            info_length = "";
            info_4k = false;
            info_mb = 0;
            shot_author = "";
            shot_desctiption = "";
            shot_latitude = "";
            shot_longitude = "";
            shot_month = "";
            shot_year = "";
            info_suggestedfov = 0;
            priority = "";
            remote_content_path = "";
            remote_contentstr_path = "";
            local_content_path = "";
            local_content_timestamp = "";
            local_folder = "";
            local_content_downloaded = false;
            remote_cover_path = "";
            local_cover_path = "";
            local_cover_timestamp = 0;
            external_facebook = "";
            external_web = "";
            external_youtube = "";
            tags = new List<string>();
            item_galleries = new List<string>();
        }
        /// <summary>
        /// Logs most fields but leaves out the local paths and timestamps; cover_path shows the
        /// remote cover path.
        /// </summary>
        public void Print(){
            Debug.Log("***************\n" +
                       "*    ITEM     *\n" +
                       "id = " + id + "\n" +
                       "type = " + type + "\n" +
                       "title = " + title + "\n" +
                       "subtitle = " + subtitle + "\n" +
                       "info_description = " + info_description + "\n" +
                       "info_length = " + info_length + "\n" +
                       "info_4k = " + info_4k.ToString() + "\n" +
                       "info_mb = " + info_mb + "\n" +
                       "shot_author = " + shot_author + "\n" +
                       "shot_desctiption = " + shot_desctiption + "\n" +
                       "shot_latitude = " + shot_latitude + "\n" +
                       "shot_longitude = " + shot_longitude + "\n" +
                       "shot_month = " + shot_month + "\n" +
                       "shot_year = " + shot_year + "\n" +
                       "info_suggestedfov = " + info_suggestedfov + "\n" +
                       "priority = " + priority + "\n" +
                       "remote_path = " + remote_content_path + "\n" +
                       "remote_stream_path = " + remote_contentstr_path + "\n" +
                       "cover_path = " + remote_cover_path + "\n" +
                       "external_facebook = " + external_facebook + "\n" +
                       "external_web = " + external_web + "\n" +
                       "external_youtube = " + external_youtube + "\n" +
                       "tags_count = " + tags.Count + "\n" +
                       "galleries_count = " + item_galleries.Count + "\n" +
                       "***************");
        }
    }
    /// <summary>
    /// Cover data for a gallery entry. Its timestamp is a string, unlike the int
    /// local_cover_timestamp on item.
    /// </summary>
    public class item_gallery{
        public string id;
        public string name;
        public string type;
        public string title;
        public string local_folder;
        public string remote_cover_path;
        public string local_cover_path;
        public string local_cover_timestamp;
        public item_gallery(){
            id = "";
            name = "";
            type = "";
            title = "";
            local_folder = "";
            remote_cover_path = "";
            local_cover_path = "";
            local_cover_timestamp = "";
        }
        public void Print(){
            Debug.Log("***************\n" +
                       "*    ITEM_GALLERY     *\n" +
                       "id = " + id + "\n" +
                       "name = " + name + "\n" +
                       "type = " + type + "\n" +
                       "title = " + title + "\n" +
                       "cover_path = " + remote_cover_path + "\n" +
                       "***************");
        }
    }
    /// <summary>
    /// Background and text for one gallery. With no constructor, strings start null and
    /// backgroundTimestamp starts at 0 until ParseMenuElements fills them.
    /// </summary>
    public class gallery{
        public string backgroundPath;
        public string backgroundLocalPath;
        public int backgroundTimestamp;
        public string description;
        public string id;
        public string name;
    }
    #endregion
}
