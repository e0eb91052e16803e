/*
 * Runs the scene flow of a VR app as a singleton component, where a string state ("HALL",
 * "GALLERY", "PLAYER", "PAUSE") decides which menu roots and the video player are active. Init
 * shows an opaque fade, hides the panels, waits for JSONParser to download server data, then
 * enters HALL. Each SetState call goes through SetUIState, which fades in, disables every content
 * root, builds or reuses content from JSONParser.instance.myDB, and fades out. Update does nothing
 * until Init finishes; it then polls buttons, uses headset presence to pause and resume, and
 * updates the video time display and gaze cursor. The PlayerInput.OnControllerSource event
 * supplies the origin that the seek-angle code needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using gg_UTILITY;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;
using UnityEngine.Video;
using TMPro;

public class MANAGER : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so other scripts can reach it from their Start onward.
	/// </summary>
	public static MANAGER instance;

	public TMP_Text txtLog;

	/// <summary>
	/// Gates Update and is set only at the end of Init, after the data download and the first HALL
	/// build.
	/// </summary>
	private bool isInitialized;

	[Header("RIFERIMENTI GAME_OBJECT"), SerializeField]
    GameObject MENU;
    [SerializeField] GameObject goHall;
    [SerializeField] GameObject goHallMenu;
    [SerializeField] GameObject goGallery;
    [SerializeField] GameObject goGalleryMenu;
    [SerializeField] GameObject goVideoPlayer;

	[Header("RIFERIMENTI COMUNI"), SerializeField]
    Transform m_camera;
    [SerializeField] AmazonS3Url S3;
    public CanvasGroup fadeImage;
    public Renderer fadeRenderer;
    [HideInInspector] public Material fadeMaterial;
    [SerializeField] GameObject goBlockPlaneNear;
    [SerializeField] public UnityEngine.UI.Image imgHighlightCircle;
    [SerializeField] public Texture2D imgIconCircleDefault;
    [SerializeField] public Sprite imgIconSingleDefault;
    [SerializeField] public Texture imgBgdDefault;
    [SerializeField] public GameObject goBackground;
    [SerializeField] GameObject goDeleteAllPanel;
    [SerializeField] public GameObject goInfoAppPanel;
    [SerializeField] public GameObject goQuitAppPanel;
    [SerializeField] GameObject goMessagesPanel;
    [SerializeField] GameObject goBlackPanel;
    [SerializeField] Transform trGaze;
    [SerializeField] CanvasGroup cvgGaze;
    [SerializeField] Transform trReticle;

	[Header("MENU ITEM PREFABS")]
	public GameObject goItem1Single;
	public GameObject goItemCircle;
	public int lingua;

	/// <summary>
	/// SetUIState writes this, and Update writes "PAUSE" directly; all checks compare it by exact
	/// string.
	/// </summary>
	public string _uiState = "scelta";
	public JSONParser.gallery selected_gallery;
	/// <summary>
	/// The gallery that CreaGallery last built; when it equals selected_gallery, CreaGallery
	/// reapplies the background instead of rebuilding.
	/// </summary>
	JSONParser.gallery actual_gallery; 
	public Item_Mgr selected_item;
	/// <summary>
	/// Set after the first hall build, so later HALL visits keep the existing hotspots instead of
	/// recreating them.
	/// </summary>
	bool hall_done = false;

	[Header("VIDEO PARAMETERS"), SerializeField]
	public VideoPlayer videoPlayer;
	/// <summary>
	/// timeLength is read once the PLAYER state is playing; currentTime holds a frame index, not
	/// seconds.
	/// </summary>
	private double timeLength, currentTime;
	/// <summary>
	/// While true, Update steps the video back one frame per rendered frame until it reaches frame
	/// 0.
	/// </summary>
	private bool rewind;



	private void Awake()
	{
		instance = this;

		// PlayerInput.OnControllerSource is reached through the class, so it is static; the
		// matching unsubscribe in OnDestroy keeps it from holding this destroyed component.
		PlayerInput.OnControllerSource += UpdateOrigin;

		// Renderer.material gives this renderer its own material instance, so the fade colour
		// changes leave the shared asset untouched.
		fadeMaterial = fadeRenderer.material;

	}

	void OnDestroy () 
	{
		PlayerInput.OnControllerSource -= UpdateOrigin;
	}

    void Start()
    {
		StartCoroutine(Init());
    }

	private IEnumerator Init ()
	{
		// The view starts fully opaque, so ShowLoading's loop is skipped and the scene stays
		// hidden during the download.
		fadeImage.alpha = 1f;
		fadeMaterial.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
		yield return StartCoroutine(ShowLoading());

		goDeleteAllPanel.SetActive(false);
		goInfoAppPanel.SetActive(false);
		goMessagesPanel.SetActive(false);
		goBlackPanel.SetActive(false);

		yield return StartCoroutine(JSONParser.instance.DownloadServerData());

		// A failed read is only logged; the flow still continues into HALL.
		if (!JSONParser.instance.dbReady) {
            Debug.LogError("Problemi a leggere il DB");
        }

		yield return StartCoroutine(SetUIState("HALL"));

		// Every time a clip reaches its end, VideoEnded sends the UI back to GALLERY.
		videoPlayer.loopPointReached += VideoEnded;

		isInitialized = true;
	}


	/// <summary>
	/// Button entry point that starts the transition as a coroutine on this component and returns
	/// at once; calls that overlap run at the same time.
	/// </summary>
	public void SetState (string _state)
	{
		StartCoroutine(SetUIState(_state));
	}

    /// <summary>
    /// Fades to opaque, disables all content roots, stores the state, then builds that state.
    /// "PAUSE" exits before HideLoading, so the screen stays covered.
    /// </summary>
    IEnumerator SetUIState(string _state)
    {
        yield return StartCoroutine(ShowLoading());

        // MENU stays active in every state except PLAYER.
        MENU.SetActive(true);
        if (_state == "PLAYER") {
            MENU.SetActive(false);
        }
        goHall.SetActive(false);
        goHallMenu.SetActive(false);

        goGallery.SetActive(false);
        goGalleryMenu.SetActive(false);

        goVideoPlayer.SetActive(false);


        _uiState = _state;

        switch (_uiState) {
			
            case "HALL":
                // An object named CenterEyeAnchor is never toggled here; only other controller
                // objects are shown or hidden.
                if (goCurrentController != null) {
                    if (goCurrentController.name != "CenterEyeAnchor") {
                        goCurrentController.SetActive(true);
                    }
                }

                Debug.Log("<color=green>Creo la HALL</color>");
                yield return StartCoroutine(CreaHall());
                
                break;

            case "GALLERY":
                if (goCurrentController != null) {
                    if (goCurrentController.name != "CenterEyeAnchor") {
                        goCurrentController.SetActive(true);
                    }
                }

                Debug.Log("<color=green>Creo la GALLERY " + selected_gallery.id + "</color>");
                yield return StartCoroutine(CreaGallery());

                break;

            case "PLAYER":
                if(goCurrentController != null) {
                    if(goCurrentController.name != "CenterEyeAnchor") {
                        goCurrentController.SetActive(false);
                    }
                }

                goVideoPlayer.SetActive(true);
                VideoPlayerController.instance.Init();

                // Polls once per frame until the clip is prepared and then until it is actually
                // playing, so the length is read from a started clip.
                videoPlayer.Prepare();
                while(!videoPlayer.isPrepared) {
                    yield return null;
                }
                videoPlayer.Play();
                while(!videoPlayer.isPlaying) {
                    yield return null;
                }

                timeLength = videoPlayer.length;

                // Recenters tracking so the video starts aligned to the user's current heading.
                InputTracking.Recenter();

                break;
            case "PAUSE":
                yield break;

        }



        yield return StartCoroutine(HideLoading());
    }

    /// <summary>
    /// Applies the default hall background, or the custom one when the DB has one. On the first
    /// visit only, it clears goHall, creates one hotspot per eligible DB hotspot, and waits for
    /// each gallery item's cover download.
    /// </summary>
    IEnumerator CreaHall()
    {
        MenuOrdina.instance.m_background.SetBackgroundDefault();

        if(!JSONParser.instance.myDB.homeBgDefault) {
            // The DB's updated value is cast to int and passed as the timestamp argument for the
            // cover.
            yield return StartCoroutine(MenuOrdina.instance.m_background.ApplyBgdCover("background_hall", (int)JSONParser.instance.myDB.updated, JSONParser.instance.myDB.homeBgLocalPath, JSONParser.instance.myDB.homeBgPath));

        }

        goHall.SetActive(true);
        goHallMenu.SetActive(true);

        if (hall_done)
        {
        }
        else
        {
            foreach (Transform child in goHall.transform) {
                Destroy(child.gameObject);
            }


            foreach (JSONParser.hotspot _hs in JSONParser.instance.myDB.hotspots)
            {
                // Hotspots whose id contains "RESOURCES" get no menu entry.
                if (!_hs.id.Contains("RESOURCES")) {
                    // The container key is the priority and the id joined by a bar; for example,
                    // priority 3 and id "A1" give "3|A1".
                    GameObject goConItem = MenuOrdina.instance.CreaHotSpot(_hs.position_priority.ToString() + "|" + _hs.id);

                    Item_Mgr m_item = null;
                    GameObject goItem = null;

                    // "single-noscroll" uses the single prefab, while "circular-single-noscroll"
                    // and every other type use the circle prefab.
                    if (_hs.type == "single-noscroll") {
                        goItem = Instantiate(goItem1Single);
                    }
                    else if (_hs.type == "circular-single-noscroll") {
                        goItem = Instantiate(goItemCircle);
                    }
                    else {
                        goItem = Instantiate(goItemCircle);
                    }

                    if (goItem != null) {
                        goItem.transform.SetParent(goConItem.transform);
                        goItem.transform.localPosition = new Vector3(0, 0, 15);
                        goItem.transform.localEulerAngles = Vector3.zero;
                        goItem.transform.localScale = Vector3.one;

                        m_item = goItem.GetComponent<Item_Mgr>();
                        m_item.txtCategoriaTitle.text = _hs.info_title;

                        goItem.SetActive(true);
                    }

                    int index = 0;
                    // Outside "single-scroll" hotspots, each gallery item is assigned in turn to
                    // the same Item_Mgr, and its cover download is awaited before the next item.
                    foreach (JSONParser.item _item in _hs.items) {
                        if (_hs.type == "single-scroll") {
                            if (index == 0) {
                                if (_item.type == "video") {

                                }
                                else if (_item.type == "photosphere") {

                                }

                                else if (_item.type == "gallery") {

                                }
                            }

                        }
                        else {
                            if (_item.type == "video") {

                            }
                            else if (_item.type == "photosphere") {

                            }
                            else if (_item.type == "gallery") {
                                m_item.myItem = _item;
                                // Uses the 1-based position among all items of the hotspot, so a
                                // gallery item in third place is named "Item3Gallery".
                                m_item.name = "Item" + (index + 1) + "Gallery";
                                yield return StartCoroutine(m_item.DownloadCover());
                            }
                        }

                        index++;
                    }

                    m_item = null;
                }
            }

            // Runs once, after every hotspot and cover is in place and before hall_done is set.
            MenuOrdina.instance.LeggiItems();

            hall_done = true;
        
        }
    }

	public IEnumerator CreaGallery ()
	{
		goGallery.SetActive(true);
		goGalleryMenu.SetActive(true);

        // On a repeat visit to the same gallery, the existing items are kept; only the background
        // is reapplied and the view recentered.
        if (actual_gallery == this.selected_gallery) {
            yield return StartCoroutine(MenuOrdina.instance.m_background.ApplyBgdCover(selected_gallery.id, selected_gallery.backgroundTimestamp, selected_gallery.backgroundLocalPath, selected_gallery.backgroundPath));
            RecenterUI();
        }
        else {

            // Recorded before rebuilding, so the next visit to this gallery takes the shortcut
            // above.
            actual_gallery = selected_gallery;

            MenuOrdina.instance.m_background.SetBackgroundDefault();

            string _id = selected_gallery.id;
            Debug.Log ("CREO LA GALLERY : " + _id);

            foreach (Transform child in goGallery.transform) {
                Destroy(child.gameObject);
            }


            foreach(JSONParser.hotspot _hs in JSONParser.instance.myDB.hotspots) {

                GameObject goConItem;
                GameObject goItem = null;

                Item_Mgr m_item = null;

                foreach(JSONParser.item _item in _hs.items)	{
                
                    // The id is trimmed and upper-cased before the lookup, so " g2 " is searched
                    // as "G2". Matching items from any hotspot are included.
                    if (_item.item_galleries.Contains(_id.Trim().ToUpper()))
                    {
                        // Creates one hotspot per matching item, keyed by its title.
                        goConItem = GalleryOrdina.instance.CreaHotSpot(_item.title);
                        goItem = Instantiate(goItem1Single);
				    
                        if (goItem != null) {
                            goItem.transform.SetParent(goConItem.transform);
                            goItem.transform.localPosition = new Vector3(0, 0, 15);
                            goItem.transform.localEulerAngles = Vector3.zero;
                            goItem.transform.localScale = Vector3.one;
                            goItem.transform.name = _item.title;

                            m_item = goItem.GetComponent<Item_Mgr>();
                            m_item.txtCategoriaTitle.text = "";

                            goItem.SetActive(true);
                        }

                        m_item.myItem = _item;
                        yield return StartCoroutine(m_item.DownloadCover());
                    }
                }                
                m_item = null;
            }

            // Runs after all matching items and their covers have been created.
            GalleryOrdina.instance.LeggiItems();

            foreach (JSONParser.gallery _gl in JSONParser.instance.myDB.gallerys)
            {
                // The gallery whose id is the key gives the background.
                if(_gl.id == _id.Trim().ToUpper())
                {
                    MenuOrdina.instance.m_background.SetBackgroundDefault();
                    // Only the first matching gallery is used; if none matches, the default
                    // background set earlier stays.
                    yield return StartCoroutine(MenuOrdina.instance.m_background.ApplyBgdCover(_gl.id, _gl.backgroundTimestamp, _gl.backgroundLocalPath, _gl.backgroundPath));

                    break;
                }
            }
        }
	}


	/// <summary>
	/// Raises alpha from its current value at 2 units per second, so a fade from 0 takes about half
	/// a second. The near block plane stays on until HideLoading ends.
	/// </summary>
	public IEnumerator ShowLoading()
	{
		goBlockPlaneNear.SetActive (true);
		for (float f = fadeImage.alpha; f < 1f; f += Time.deltaTime * 2f)
		{
			fadeImage.alpha = f;
			fadeMaterial.SetColor("_Color", new Color(1f, 1f, 1f, f));
			yield return null;
		}
		fadeImage.alpha = 1f;
		fadeMaterial.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
	}

	public IEnumerator HideLoading()
	{
		// Lowers alpha at 2 units per second. After the loop, alpha is forced to exactly 0 and the
		// block plane is turned off.
		for (float f = fadeImage.alpha; f >= 0; f -= Time.deltaTime * 2f)
		{
			fadeImage.alpha = f;
			fadeMaterial.SetColor("_Color", new Color(1f, 1f, 1f, f));
			yield return null;
		}
		fadeImage.alpha = 0f;
		fadeMaterial.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
		goBlockPlaneNear.SetActive (false);
	}

	/// <summary>
	/// Runs only when a hand controller is present. Back closes the info panel in HALL or asks the
	/// platform to confirm quitting; in GALLERY it goes to the hall; in PLAYER it goes back to the
	/// gallery.
	/// </summary>
	void Input()
	{
		if (OVRInput.GetDown(OVRInput.Button.Back))
        {
			if (_uiState == "HALL") {
				if (goInfoAppPanel.activeSelf) {
					goInfoAppPanel.SetActive(false);
				}
				else {
					OVRManager.PlatformUIConfirmQuit();
				}
			}
			if (_uiState == "GALLERY") {
                OnBtn_BackToHall();
			}
			if (_uiState == "PLAYER") {
				OnBtn_BackToGallery();
			}
			
        }
		// In PLAYER, the trigger shows the video controls, and the controller model with them,
		// when they are hidden.
		if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger)) {
			if (_uiState == "PLAYER") {
				if (!VideoPlayerController.instance.goVideoControllers.activeSelf) {

					if (goCurrentController != null) {
						if (goCurrentController.name != "CenterEyeAnchor") {
							goCurrentController.SetActive(true);
						}
					}

					VideoPlayerController.instance.goVideoControllers.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Seconds of user absence left before pausing; it resets to 5 whenever the headset reports
	/// presence.
	/// </summary>
	private float timeToPause = 5f;
	private void Update()
	{
		if (!isInitialized) { return; }

		if (hasController) {
			Input();
		}

		UnityEngine.XR.InputDevice _device = InputDevices.GetDeviceAtXRNode(XRNode.CenterEye);

		// Outside the editor, an invalid head device skips the rest of Update.
		if (!_device.isValid && !Application.isEditor) {
			Debug.LogError("hadDevice is invalid ***");
			return;
		}

		bool userPresent = false;
		// userPresent stays false unless the device reports presence.
		_device.TryGetFeatureValue(UnityEngine.XR.CommonUsages.userPresence, out userPresent);

		if (userPresent) {

			// Returning from PAUSE clears the selection, recenters, forces the fade opaque so the
			// rebuild starts covered, and reloads HALL.
			if (_uiState == "PAUSE") {
                selected_item = null;
                selected_gallery = null;
				RecenterUI();
				fadeImage.alpha = 1f;
				SetState("HALL");
			}

			timeToPause = 5f;
		}
		else if (_uiState != "PAUSE") {

			// Counts down only while not paused. After 5 seconds of absence it stops the video,
			// hides the item info and writes "PAUSE" directly, so no fade or rebuild runs.
			timeToPause -= Time.deltaTime;
			if (timeToPause <= 0f) {
				if (videoPlayer.isPlaying) {
					videoPlayer.Stop();
				}
				if (selected_item != null) {
					selected_item.HideInfoContent();
				}
				_uiState = "PAUSE";
			}
		}

		if (!Application.isEditor) {
			// The black panel covers the view while the headset is not worn; the editor is exempt.
			goBlackPanel.SetActive(!userPresent);
		}

		// The gaze cursor is hidden while the fade alpha is above 0.1; during playback the lines
		// below may overwrite this.
		if (fadeImage.alpha > 0.1f) {
			cvgGaze.alpha = 0;
		} else {
			cvgGaze.alpha = 1f;
		}

		if (rewind) {
			videoPlayer.frame -= 1;

			if (videoPlayer.frame <= 0) {
				rewind = false;
			}
		}

		if (videoPlayer.isPlaying) {
			currentTime = videoPlayer.frame;
			
			try {
				VideoPlayerController.instance.txtCurrentTime.text = UTILITY.DoubleToTime(videoPlayer.time, true);
				VideoPlayerController.instance.txtTotalTime.text = UTILITY.DoubleToTime(timeLength, true);
				// Progress fraction; for example, frame 300 of 1200 fills 0.25.
				VideoPlayerController.instance.imgFiller.fillAmount = (float)videoPlayer.frame / videoPlayer.frameCount;
			} catch (Exception) {
				
				throw;
			}

			// Angles in degrees in the XZ plane from each seek-bar end to the controller origin,
			// using the same formula as OnBtn_VideoSeek.
			float angleSX = Mathf.Atan2(m_CurrentOrigin.position.z - VideoPlayerController.instance.tr_SeexSX.position.z, m_CurrentOrigin.position.x - VideoPlayerController.instance.tr_SeexSX.position.x) * 180 / Mathf.PI;
			float angleDX = Mathf.Atan2(m_CurrentOrigin.position.z - VideoPlayerController.instance.tr_SeexDX.position.z, m_CurrentOrigin.position.x - VideoPlayerController.instance.tr_SeexDX.position.x) * 180 / Mathf.PI;

			float angle = Mathf.Atan2(m_CurrentOrigin.position.z - trReticle.position.z, m_CurrentOrigin.position.x - trReticle.position.x) * 180 / Mathf.PI;

			float tempo = UTILITY.rescale(angleSX, angleDX, angle, 0, 1);

			VideoPlayerController.instance.txtAngle.text = (angleSX.ToString() + " * " + angleDX.ToString() + " * " + angle.ToString() + " * " + tempo.ToString());

			// Vertical angle of the reticle from the origin in the ZY plane, offset by 90 degrees.
			float angleY = 90 + Mathf.Atan2(m_CurrentOrigin.position.z - trReticle.position.z, m_CurrentOrigin.position.y - trReticle.position.y) * 180 / Mathf.PI;

			// Without a controller, gaze visibility fades by angleY in the 50–55 and 30–25 bands;
			// with one, it follows whether the controller model is active.
			if (!hasController) {
				if (angleY > 40) {
					cvgGaze.alpha = UTILITY.rescale(50, 55, angleY, 1, 0);
				}
				else {
					cvgGaze.alpha = UTILITY.rescale(30, 25, angleY, 1, 0);
				}
			}
			else {
				// hasController becomes true only in UpdateOrigin, which sets goCurrentController
				// in the same call.
				cvgGaze.alpha = (goCurrentController.activeSelf) ? 1 : 0;
			}
		}

	}

	//controller
	public bool hasController;
	Transform m_CurrentOrigin;
	public GameObject goCurrentController;

	/// <summary>
	/// A Touchpad or None source counts as no controller; Input is then skipped and the gaze cursor
	/// uses the head-angle fade.
	/// </summary>
	private void UpdateOrigin(OVRInput.Controller controller, GameObject controllerObject) {
		m_CurrentOrigin = controllerObject.transform;
		goCurrentController = controllerObject;

		if (controller == OVRInput.Controller.Touchpad || controller == OVRInput.Controller.None) {
			hasController = false;
		} else {
			hasController = true;
		}
	}



	public void RecenterUI () {
		InputTracking.Recenter ();
	}

	public void OnBtn_MenuExit()
	{
		OVRManager.PlatformUIConfirmQuit();
	}
	public void QuitApp()
	{
		
		Application.Quit ();
	}

	public void OnBtn_MenuInfoShow()
	{
		goInfoAppPanel.SetActive(true);
	}

	public void OnBtn_MenuInfoHide()
	{
		goInfoAppPanel.SetActive(false);
	}

	public void OnBtn_MenuDeleteAllShowPanel()
	{
		goDeleteAllPanel.SetActive(true);
	}

	public void OnBtn_MenuDeleteAllHidePanel()
	{
		goDeleteAllPanel.SetActive(false);
	}

	/// <summary>
	/// Deletes each item's "_DONE" file, where "clip.mp4" becomes "clip_DONE.mp4". It then
	/// recursively removes the WR and backgrounds folders under persistentDataPath.
	/// </summary>
	public void OnBtn_MenuDeleteAll()
	{
		foreach(JSONParser.hotspot _hs in JSONParser.instance.myDB.hotspots)
		{
			foreach(JSONParser.item _item in _hs.items)
			{
				if(File.Exists(_item.local_content_path.Replace(".mp4", "_DONE.mp4").Replace(".jpg", "_DONE.jpg")))
                {
                    File.Delete(_item.local_content_path.Replace(".mp4", "_DONE.mp4").Replace(".jpg", "_DONE.jpg"));
                }
			}
		}

		if (Directory.Exists(Application.persistentDataPath + "/WR/")) {
			Directory.Delete (Application.persistentDataPath + "/WR/", true);
		}
		if (Directory.Exists(Application.persistentDataPath + "/backgrounds/")) {
			Directory.Delete (Application.persistentDataPath + "/backgrounds/", true);
		}

		Debug.Log ("TUTTA LA CACHE E' STATA ELIMINATA");

		goDeleteAllPanel.SetActive(false);
	}


	public void OnBtn_BackToHall ()
	{
		if (selected_item != null) {
			selected_item.HideInfoContent();
		}
		this.SetState ("HALL");
	}


	public void OnBtn_VideoPlay()
	{
		if (!videoPlayer.isPlaying)
		{
			videoPlayer.Play();
		}
	}
	public void OnBtn_VideoPause()
	{
		if (!videoPlayer.isPaused)
		{
			videoPlayer.Pause();
		}
	}
	public void OnBtn_VideoFFW()
	{
		if (videoPlayer.playbackSpeed != 2)
		{
			videoPlayer.playbackSpeed = 2;
		}
	}
	/// <summary>
	/// Resets the speed to 1 and jumps back ten seconds of frames; at 30 fps, frame 500 goes to
	/// 200, and any frame at or below 300 goes to 0.
	/// </summary>
	public void OnBtn_VideoBBW()
	{
		if (videoPlayer.playbackSpeed != 1)
		{
			videoPlayer.playbackSpeed = 1;
		}

		if (videoPlayer.frame > (videoPlayer.frameRate * 10f)) {
			videoPlayer.frame -= (long)(videoPlayer.frameRate * 10f);
		} else {
			videoPlayer.frame = 0;
		}

		
	}
	public void OnBtn_VideoSpeed0()
	{
		if (videoPlayer.playbackSpeed != 1)
		{
			videoPlayer.playbackSpeed = 1;
		}

	}
	public void OnBtn_VideoVolumeOn()
	{
		// Needs an AudioSource on the same object as the VideoPlayer.
		videoPlayer.gameObject.GetComponent<AudioSource>().volume = 1f;
	}

	public void OnBtn_VideoVolumeOff()
	{
		videoPlayer.gameObject.GetComponent<AudioSource>().volume = 0f;
	}

	/// <summary>
	/// Turns the reticle's angle into a frame as tempo times frameCount, so 0.5 of 1200 frames
	/// seeks to 600. It needs m_CurrentOrigin from UpdateOrigin.
	/// </summary>
	public void OnBtn_VideoSeek() {
		float angleSX = Mathf.Atan2(m_CurrentOrigin.position.z - VideoPlayerController.instance.tr_SeexSX.position.z, m_CurrentOrigin.position.x - VideoPlayerController.instance.tr_SeexSX.position.x) * 180 / Mathf.PI;
		float angleDX = Mathf.Atan2(m_CurrentOrigin.position.z - VideoPlayerController.instance.tr_SeexDX.position.z, m_CurrentOrigin.position.x - VideoPlayerController.instance.tr_SeexDX.position.x) * 180 / Mathf.PI;

		float angle = Mathf.Atan2(m_CurrentOrigin.position.z - trReticle.position.z, m_CurrentOrigin.position.x - trReticle.position.x) * 180 / Mathf.PI;

		float tempo = UTILITY.rescale(angleSX, angleDX, angle, 0, 1);

		videoPlayer.frame = (long) (tempo * videoPlayer.frameCount);
	}

	/// <summary>
	/// Hides the controller model; the CenterEyeAnchor object is left as it is.
	/// </summary>
	public void OnBtn_CloseMenu() {
		if (goCurrentController != null) {
			if (goCurrentController.name != "CenterEyeAnchor") {
				goCurrentController.SetActive(false);
			}
		}
	}


	public void OnBtn_BackToGallery ()
	{
		if (selected_item != null) {
			selected_item.HideInfoContent();
		}

        // Stops the video before the state change, so Update's playback branch ends at once.
        if (videoPlayer.isPlaying) {
            videoPlayer.Stop();
        }

        this.SetState ("GALLERY");
	}

	/// <summary>
	/// End-of-clip handler subscribed in Init; it stops the clip and returns to GALLERY.
	/// </summary>
	void VideoEnded(VideoPlayer vp) {
		vp.Stop();

		this.SetState ("GALLERY");
	}

}
