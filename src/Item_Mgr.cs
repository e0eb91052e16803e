/*
 * Drives one content item on the front page. It puts a cover on the item's 3D renderer and UI
 * image, shows an info panel with text and action buttons, and downloads, plays or deletes the
 * item's content file. DownloadCover reads the cover from disk when UTILITY.IsFileUpdated accepts
 * the local copy; otherwise it fetches the cover from the server, saves it as JPG and stores its
 * timestamp in PlayerPrefs. WebClient event handlers only set fields, and Update polls those
 * fields each frame to draw progress, refresh the panel or rename the finished file. A file with
 * the _DONE name marks a completed download, and MANAGER.instance.selected_item tracks which
 * item's panel is open.
 */
using gg_UTILITY;
using gg_WEB_REQUEST;
using SimpleDiskUtils;
using System;
using System.Collections;
using System.ComponentModel;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//===============================================
//
// LOAD THE IMAGE ON THE ITEM DISPLAYING IT INTO THE FRONT PAGE
// SET THE CONTENT INFORMATION IN THE INTERFACE
//
public class Item_Mgr : MonoBehaviour
{
    // PARAMETRI
    //===============================================
    [Header("RIFERIMENTI")]
    [SerializeField] private Renderer m_renderer;
    /// <summary>
    /// Start replaces this with the MeshCollider on the renderer's own GameObject. Update toggles
    /// it so the item can't be clicked while the info app panel is open.
    /// </summary>
    [SerializeField] private MeshCollider m_Interactable;
    /// <summary>
    /// The cover sprite. DownloadCover sets it, and InitInfoContent reuses it as the category image
    /// when it is not null.
    /// </summary>
    private Sprite m_sprite;
    private Texture2D m_texture;
    [SerializeField] private Image imgCover = null;
    [SerializeField] private Canvas m_canvas;
    [SerializeField] public TMP_Text txtCategoriaTitle;
    /// <summary>
    /// Item data assigned from outside. Every method reads its id, type, paths and info fields, so
    /// it must be set before DownloadCover or any button handler runs.
    /// </summary>
    [HideInInspector] public JSONParser.item myItem;

    //===============================================
    [Header("PARAMETRI")]
    [SerializeField] public bool show_canvas = false;
    [SerializeField] public bool show_renderer = true;

    //===============================================
    [Header("INFO CONTENT")]
    [SerializeField] private GameObject goItemInfo;
    [SerializeField] private GameObject goItemInfoDeleteBlock;
    [SerializeField] private GameObject goItemInfoInternetBlock;
    [SerializeField] private TMP_Text txtTitolo;
    [SerializeField] private TMP_Text txtSottotitolo;
    [SerializeField] private TMP_Text txtDescrizione;
    [SerializeField] private TMP_Text txtAltreInfo;
    [SerializeField] private Image imgCategory;
    [SerializeField] private GameObject goBtnDownloadStart;
    [SerializeField] private GameObject goBtnDownloadStop;
    [SerializeField] private GameObject goBtnDownloadDisabled;
    [SerializeField] private GameObject goBtnPlay;
    [SerializeField] private GameObject goBtnPlayStream;
    [SerializeField] private GameObject goBtnDelete;
    [SerializeField] private Image imgDownloadProgress;
    [SerializeField] private TMP_Text txtDownloadProgress;
    /// <summary>
    /// Completed sets this to false. While it is true, Update only draws progress and skips the
    /// cancel and completion checks below.
    /// </summary>
    private bool isDownloading = false;
    /// <summary>
    /// Completed sets this after a cancel or an error. Update clears it once and rebuilds the
    /// panel.
    /// </summary>
    private bool isCancelled = false;
    private float time2Download = -1f;
    /// <summary>
    /// Fraction of the file received, from 0 to 1. ProgressChanged writes it and Update displays
    /// it.
    /// </summary>
    public float progressDownload;
    /// <summary>
    /// Kept in a field so StopDownloadContentNet can cancel the transfer started by
    /// DownloadContentNet.
    /// </summary>
    private WebClient webClient;

    private bool isCoverLoaded = false;
    private bool downloadingCover = false;
    /// <summary>
    /// Completed sets this after a successful transfer. Update then performs the rename.
    /// </summary>
    private bool isDownloadCompleted = false;

    //===============================================
    // INIT
    void Start()
    {
        // get the collider from the renderer
        m_Interactable = m_renderer.gameObject.GetComponent<MeshCollider>();

        // hide the info content
        HideInfoContent();
    }
    //===============================================
    // COVER
    // ===============================================
    public IEnumerator DownloadCover()
    {
        // The cover is reused from disk only when UTILITY.IsFileUpdated accepts the id, timestamp
        // and path. Otherwise it is fetched again, or replaced by a default when offline.
        if (!UTILITY.IsFileUpdated(myItem.id, myItem.local_cover_timestamp, myItem.local_cover_path))
        {
            // When offline, a default icon replaces the cover and the coroutine ends without
            // saving anything or touching PlayerPrefs. Types other than gallery and video keep
            // whatever texture and sprite were already set.
            if(gg_WebRequest.instance.isOnline == false)
            {
                // OFFLINE
                if (myItem.type == "gallery")
                {
                    // Gallery items use the circular default texture and build a sprite from its
                    // full size, with a zero pivot.
                    m_texture = MANAGER.instance.imgIconCircleDefault;
                    m_sprite = Sprite.Create(m_texture, new Rect(0, 0, m_texture.width, m_texture.height), Vector2.zero);
                }
                else if (myItem.type == "video")
                {
                    // Video items use the single default sprite and take its texture for the
                    // material.
                    m_texture = MANAGER.instance.imgIconSingleDefault.texture;
                    m_sprite = MANAGER.instance.imgIconSingleDefault;
                }

                m_renderer.material.SetTexture("_MainTex", m_texture);
                imgCover.sprite = m_sprite;

                Debug.Log("<color=orange>SERVER non raggiungibile</color>");
                yield break;
            }

            Debug.Log("<color=orange>Icon SCARICATA dal SERVER</color>");

            // Richiede la cover
            yield return gg_WebRequest.instance.GetSprite(AmazonS3Url.instance.prepareRequest(myItem.remote_cover_path), (value) =>
            {
                // The callback stores the fetched sprite. The lines after the yield run only once
                // the request has finished.
                m_sprite = value;

            });

            // Salvo i contorni della cover. Lo faccio in questa maniera perchè se utilizzassi il GetSprite()
            // devo importare le texture come sprites, ma queste poi non mi funzionano con il material. E'
            // quindi meglio utilizzareare la texture e salvare la texture.
            m_texture = m_sprite.texture;
            // Creates the parent folder first, because WriteAllBytes fails when the directory does
            // not exist.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(myItem.local_cover_path));
            // After this write the cover is on disk, and the next line stores the timestamp under
            // the item id.
            System.IO.File.WriteAllBytes(myItem.local_cover_path, m_sprite.texture.EncodeToJPG());

            // salvo il timestamp
            PlayerPrefs.SetInt(myItem.id, myItem.local_cover_timestamp);
        }
        else
        {
            Debug.Log("<color=orange>Icon CARICATA da LOCALE</color>");
            // LoadTexture returns null when the file is missing or cannot be decoded.
            m_texture = LoadTexture(myItem.local_cover_path);
            m_sprite = Sprite.Create(m_texture, new Rect(0, 0, m_texture.width, m_texture.height), Vector2.zero);
        }

        try
        {
            // Only logged; the texture and sprite are still applied below.
            if (m_sprite == null)
            {
                Debug.LogError("La sprite non è stata caricata");
            }

            // Any exception while applying the cover is logged with the item id and path, then
            // rethrown to the coroutine's caller.
            m_renderer.material.SetTexture("_MainTex", m_texture);
            imgCover.sprite = m_sprite;
        }
        catch (Exception)
        {
            Debug.LogError("Problemi con " + myItem.id + "\n" + myItem.local_cover_path);
            throw;
        }
    }

    // ===============================================
    // UPDATE
    // ===============================================
    private void Update()
    {
        // Applies the two visibility flags every frame.
        m_canvas.gameObject.SetActive(show_canvas);
        m_renderer.enabled = show_renderer;
        // Clicks on the item are blocked while the app info panel is active.
        m_Interactable.enabled = !MANAGER.instance.goInfoAppPanel.activeSelf;

        // The checks run in a fixed order: progress while downloading, then the cancel refresh,
        // then completion. Each frame handles at most one of them.
        if (isDownloading)
        {
            // Example: progressDownload 0.456 gives RoundToInt(45.6) = 46, shown as "46 %" with
            // the ring filled to 0.456.
            txtDownloadProgress.text = Mathf.RoundToInt(progressDownload * 100).ToString() + " %";
            imgDownloadProgress.fillAmount = progressDownload;
            return;
        }

        if (isCancelled)
        {
            isCancelled = false;
            InitInfoContent();
            return;
        }

        if (isDownloadCompleted)
        {
            isDownloadCompleted = false;

            // A path that already contains _DONE would be renamed again. For example,
            // clip_DONE.mp4 would become clip_DONE_DONE.mp4, so this case is logged.
            if (myItem.local_content_path.Contains("_DONE."))
            {
                Debug.LogError("C'è qualcosa che non va");
            }

            try
            {
                Debug.Log("***** RINOMINO " + myItem.local_content_path + " con " +
                          myItem.local_content_path.Replace(".mp4", "_DONE.mp4").Replace(".jpg", "_DONE.jpg"));

                // Renames the finished file, for example clip.mp4 to clip_DONE.mp4 or pic.jpg to
                // pic_DONE.jpg. Only the renamed file counts as downloaded, so a partial file is
                // never offered for play. File.Move throws if the target already exists, and the
                // catch rethrows that exception.
                System.IO.File.Move(myItem.local_content_path, myItem.local_content_path.Replace(".mp4", "_DONE.mp4").Replace(".jpg", "_DONE.jpg"));
            }
            catch (Exception)
            {
                throw;
            }

            imgDownloadProgress.fillAmount = 1f;

            Debug.Log("<color=orange>FILE CREATO CON SUCCESSO</color>");
            // Refreshing the panel now finds the _DONE file and switches to the Play and Delete
            // buttons.
            InitInfoContent();
        }
    }

    // ===============================================
    // HIDE INFO CONTENT
    // ===============================================
    public void HideInfoContent()
    {
        // Returns at once when no info panel is assigned, leaving MANAGER.instance.selected_item
        // untouched.
        if (goItemInfo == null)
        {
            return;
        }

        goItemInfoDeleteBlock.SetActive(false);
        goItemInfoInternetBlock.SetActive(false);
        goItemInfo.SetActive(false);
        // Clears the global selection without checking which item it points to, so callers must
        // hide the old item before assigning a new one.
        MANAGER.instance.selected_item = null;
    }

    //===============================================
    public Texture2D LoadTexture(string FilePath)
    {
        // Returns null when the file is missing or LoadImage cannot decode the bytes.
        if (System.IO.File.Exists(FilePath))
        {
            Texture2D Tex2D;
            byte[] FileData;

            FileData = System.IO.File.ReadAllBytes(FilePath);
            // Unity's LoadImage resizes the texture to the image's real size and may change its
            // format, so 512 and ASTC are only initial values.
            Tex2D = new Texture2D(512, 512, TextureFormat.ASTC_8x8, true);
            if (Tex2D.LoadImage(FileData))
            {
                return Tex2D;
            }
        }
        return null;
    }

    // ===============================================
    // INIT INFO
    // ===============================================
    void InitInfoContent()
    {
        // NASCONDO IL PANNELLO DI CONFERMA LA CANCELLAZIONE
        goItemInfoDeleteBlock.SetActive(false);

        // INFO TESTUALI
        txtTitolo.text = myItem.title.ToUpper();
        txtSottotitolo.text = myItem.subtitle;
        txtDescrizione.text = myItem.info_description;

        // CONTROLLO LO SPAZIO DI MEMORIA
        float currentFreeMemory = DiskUtils.CheckAvailableSpace(true);
        // Built in one of two ways. If the item is larger than the free space, the text is a
        // localized orange message; otherwise it is the size in MB, coloured green above 150.
        // Example: 200 gives a green "200MB", and 100 gives a plain "100MB".
        string sizeInMb = "";
        if (myItem.info_mb > currentFreeMemory)
        {
            sizeInMb = "<color=orange>" + Languages.instance.infoAltreInfo1[MANAGER.instance.lingua] + "</color>";
        }
        else
        {
            sizeInMb = (myItem.info_mb > 150 ? "<color=#87b530>" : "") + myItem.info_mb.ToString() + "MB" + (myItem.info_mb > 150 ? "</color>" : "");
        }

        // ALTRE INFO
        txtAltreInfo.text = Languages.instance.infoAltreInfo2[MANAGER.instance.lingua].Replace("AAA", myItem.shot_desctiption)
                                                               .Replace("BBB", myItem.shot_month + " " + myItem.shot_year) +
                                                        sizeInMb + "\n" +
                                                        (myItem.type.ToUpper() == "VIDEO" ? Languages.instance.infoAltreInfo3[MANAGER.instance.lingua] + myItem.info_length.ToString() : "");

        // CHANGE CATEGORY COVER IMAGE
        if (m_sprite != null)
        {
            // Uses the cover sprite as the category image only when a cover has been loaded.
            imgCategory.sprite = m_sprite;
        }

        // |VERIFICO SE IL FILE NON è STATO ANCORA SCARICATO --------------------------
        // ||CONTROLLO SE C'è SPAZIO DI MEMIRA SUFFICIENTE
        // |-----------------------------------------
        // |PULSANTE DISABILITATO INDICA CHE NON é STATO SCARICATO E CHE é FINITO LO SPAZIO DI MEMORIA
        // |PULSANTE GREEN CHE INDICA DI POTER SCARICARE IL FILE
        // |PULSANTE RED CHE INDICA DI POTER INTERROMPERE IL DOWNLOAD DEL FILE


        myItem.local_content_downloaded = System.IO.File.Exists(myItem.local_content_path.Replace(".mp4", "_DONE.mp4").Replace(".jpg", "_DONE.jpg"));

        // ------------------------------------------------

        if (myItem.local_content_downloaded)
        {
            Debug.Log("Il file esiste già");

            // IL FILE è GIA STATO SCARICATO MENU DI PLAY
            goBtnDelete.SetActive(true);
            goBtnPlay.SetActive(true);

            goBtnDownloadStart.SetActive(false);
            goBtnDownloadStop.SetActive(false);
            goBtnPlayStream.SetActive(false);
            goBtnDownloadDisabled.SetActive(false);
            return;
        }

        Debug.Log("Il file non esiste");

        // The test is strict, so an item whose size exactly equals the free space falls through to
        // the disabled branch.
        if (myItem.info_mb < currentFreeMemory)
        {
            // VERIFICO SE C'è SPAZIO DI MEMIRA SUFFICIENTE PER SCARICARE IL FILE
            goBtnDelete.SetActive(false);
            goBtnPlay.SetActive(false);

            // During a download started by OnBtn_InfoDownloadStart, isDownloading is already true,
            // so the Stop button shows instead of Start.
            goBtnDownloadStart.SetActive(!isDownloading);
            goBtnDownloadStop.SetActive(isDownloading);

            // The stream button ends up hidden, because the second call overrides the first.
            goBtnPlayStream.SetActive(true);
            goBtnPlayStream.SetActive(false);

            goBtnDownloadDisabled.SetActive(false);
        }
        else
        {
            // NON C'è SPAZIO DISPONIBILE
            goBtnDelete.SetActive(false);
            goBtnPlay.SetActive(false);

            goBtnDownloadStart.SetActive(false);
            goBtnDownloadStop.SetActive(false);

            goBtnPlayStream.SetActive(true);
            goBtnPlayStream.SetActive(false);

            // Only the disabled download button remains visible when the space is insufficient.
            goBtnDownloadDisabled.SetActive(true);
        }
    }

    //===============================================
    // BTN ITEMACTION
    //===============================================
    public void OnBtn_ItemAction()
    {
        if (myItem.type == "gallery")
        {
            // Picks the first gallery, in list order, whose id contains the trimmed, upper-cased
            // item id. If none matches, selected_gallery keeps its previous value.
            foreach (JSONParser.gallery myGallery in JSONParser.instance.myDB.gallerys)
            {
                if (myGallery.id.Contains(myItem.id.Trim().ToUpper()))
                {
                    MANAGER.instance.selected_gallery = myGallery;
                    break;
                }
            }

            MANAGER.instance.SetState("GALLERY");
        }
        else if (myItem.type == "video")
        {
            // CHIUDO L'EVENTUALE INFO CONTENT GIA APERTO
            if (MANAGER.instance.selected_item != null && MANAGER.instance.selected_item != this)
            {
                // The previous item is hidden before this one is assigned, because HideInfoContent
                // clears selected_item. Reversing these steps would null out the new selection.
                MANAGER.instance.selected_item.HideInfoContent();
            }

            MANAGER.instance.selected_item = this;
            InitInfoContent();

            // APRO L'INFO CONTENT
            goItemInfo.SetActive(true);
        }
    }

    //===============================================
    // BTN INFO PLAY STREAM
    //===============================================
    public void OnBtn_InfoPlayStream()
    {
        // Streams from the remote content path prepared by AmazonS3Url instead of a local file.
        MANAGER.instance.videoPlayer.url = AmazonS3Url.instance.prepareRequest(myItem.remote_contentstr_path);
        MANAGER.instance.SetState("PLAYER");
    }

    //===============================================
    // BTN INFO PLAY
    //===============================================
    public void OnBtn_InfoPlay()
    { 
        // Only the .mp4 suffix is rewritten here, so it points at the renamed video, for example
        // clip.mp4 to clip_DONE.mp4.
        MANAGER.instance.videoPlayer.url = myItem.local_content_path.Replace(".mp4", "_DONE.mp4");
        MANAGER.instance.SetState("PLAYER");
    }

    //===============================================
    // BTN INFO CLOSE
    //===============================================
    public void OnBtn_InfoClose()
    {
        HideInfoContent();
    }

    //===============================================
    // BTN INFO DOWNLOAD START
    //===============================================
    public void OnBtn_InfoDownloadStart()
    {
        // When offline, only the internet warning block is shown and no download starts.
        if (gg_WebRequest.instance.isOnline == false)
        {
            goItemInfoInternetBlock.SetActive(true);
            return;
        }

        // DOWNLOAD
        DownloadContentNet();

        // Runs after isDownloading has been set, so the panel shows the Stop button.
        InitInfoContent();
    }

    //===============================================
    // BTN INFO DOWNLOAD STOP
    //===============================================
    public void OnBtn_InfoDownloadStop()
    {
        // Cancelling leads to Completed with e.Cancelled set, which deletes the partial file and
        // flags the panel for a refresh.
        StopDownloadContentNet();
    }

    //===============================================
    // BTN INFO DELETE CONTENT SHOW BLOCK
    //===============================================
    public void OnBtn_InfoDeleteContentShowBlock()
    {
        goItemInfoDeleteBlock.SetActive(true);
    }

    //===============================================
    // BTN INFO DELETE CONTENT HIDE BLOCK
    //===============================================
    public void OnBtn_InfoDeleteContentHideBlock()
    {
        goItemInfoDeleteBlock.SetActive(false);
    }

    //===============================================
    // BTN INFO DELETE CONTENT
    //===============================================
    public void OnBtn_InfoDeleteContent()
    {
        DeleteContent();
    }

    // ===============================================
    // VALIDATE CERTIFICATE
    // ===============================================
    public bool MyRemoteCertificateValidationCallback(System.Object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        bool isOk = true;

        // A name mismatch or a missing certificate always rejects the connection.
        if ((sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNameMismatch | SslPolicyErrors.RemoteCertificateNotAvailable)) != SslPolicyErrors.None)
        {
            return false;
        }

        // For other errors, each chain status entry other than RevocationStatusUnknown triggers a
        // rebuild of the chain with online revocation checks over the whole chain and a one-minute
        // timeout. If every entry is RevocationStatusUnknown, the method returns true.
        if (sslPolicyErrors != SslPolicyErrors.None)
        {
            for (int i = 0; i < chain.ChainStatus.Length; i++)
            {
                if (chain.ChainStatus[i].Status != X509ChainStatusFlags.RevocationStatusUnknown)
                {
                    chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                    chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                    chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;

                    bool chainIsValid = chain.Build((X509Certificate2)certificate);
                    if (!chainIsValid)
                    {
                        // A single failed rebuild makes the result false, and later entries cannot
                        // set it back to true.
                        isOk = false;
                    }
                }
            }
        }

        return isOk;
    }

    //===============================================
    // START DOWNLOAD
    //===============================================
    private void DownloadContentNet()
    {
        Debug.Log("<color=orange>DOWNLOAD CONTENT</color>");

        // RESETTO IL DOWNLOAD IN CORSO
        isDownloading = false;
        isCancelled = false;

        Debug.Log("<color=orange>FOLDER = </color>" + myItem.local_folder + "\n" + myItem.local_content_path);

        if (!System.IO.Directory.Exists(myItem.local_folder))
        {
            Debug.Log("<color=orange>La cartella non esiste, la creo</color>");
            System.IO.Directory.CreateDirectory(myItem.local_folder);
        }

        // Set before the transfer starts, so Update draws progress from the first frame.
        isDownloading = true;

        // Serve per far passare la connessione Https
        ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);
        webClient = new WebClient();

        // These handlers only write fields, and Update does the file and UI work on its next
        // frame.
        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(Completed);// Associa la funzione Completed in caso di termine del donwload
        webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ProgressChanged);// Associa la funzione ProgressChanged in caso di cambiamento del progresso del donwload

        // The file is written under its plain name. Update adds the _DONE suffix only after a
        // successful completion.
        webClient.DownloadFileAsync(new Uri(AmazonS3Url.instance.prepareRequest(myItem.remote_content_path) ?? ""), myItem.local_content_path);
    }

    //===============================================
    // STOP DOWNLOAD
    //===============================================
    public void StopDownloadContentNet()
    {
        // Does nothing if no download has been started yet.
        webClient?.CancelAsync();
    }

    //===============================================
    // PROGRESS DOWNLOAD
    //===============================================
    private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        // Example: 3,000,000 of 12,000,000 bytes gives 0.25.
        progressDownload = (float)e.BytesReceived / e.TotalBytesToReceive;
    }

    //===============================================
    // COMPLETED DOWNLOAD
    //===============================================
    private void Completed(object sender, AsyncCompletedEventArgs e)
    {
        // Cleared first, so Update stops drawing progress and reaches the flags set below.
        isDownloading = false;

        if (e.Cancelled || e.Error != null)
        {
            Debug.Log("<color=red>DOWNLOAD CANCELLATO</color> " + e.Error);
            Debug.Log("<color=red>STATO FILE</color>" + myItem.local_content_path + " = " + System.IO.File.Exists(myItem.local_content_path).ToString());

            // Removes the partial file after a cancel or error, so no half file is left under the
            // download name.
            if (System.IO.File.Exists(myItem.local_content_path))
            {
                System.IO.File.Delete(myItem.local_content_path);
            }

            isCancelled = true;
            return;
        }

        // The rename is left to Update, which checks this flag.
        isDownloadCompleted = true;
    }

    //===============================================
    // DELETE CONTENT
    //===============================================
    public void DeleteContent()
    {
        // Deletes only the _DONE file, and only when the item folder exists. The refresh below
        // then shows the download buttons again.
        if (System.IO.Directory.Exists(myItem.local_folder))
        {
            if (System.IO.File.Exists(myItem.local_content_path.Replace(".mp4", "_DONE.mp4").Replace(".jpg", "_DONE.jpg")))
            {
                System.IO.File.Delete(myItem.local_content_path.Replace(".mp4", "_DONE.mp4").Replace(".jpg", "_DONE.jpg"));

                Debug.Log("<color=orange>Il file è stato eliminato</color>");
            }
        }
        else
        {
            Debug.Log("<color=orange>La cartella non esiste</color>");
        }

        // Runs whether or not anything was deleted.
        InitInfoContent();
    }
}
