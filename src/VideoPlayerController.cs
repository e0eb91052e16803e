/*
 * Holds the video menu's UI references, and Init puts them in their opening state: the menu is
 * shown, the control bar is hidden, and each play/pause, volume and seek button pair shows one
 * member.
 */
using UnityEngine;
using UnityEngine.Video;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class VideoPlayerController : MonoBehaviour
{

    public static VideoPlayerController instance;

    [SerializeField]
    private GameObject goVideoMenu;
    public GameObject goVideoControllers;

    [Header("CONTROLLERS")]
    [SerializeField]
    private GameObject goBtnPlay;
    [SerializeField]
    private GameObject goBtnPause;
    [SerializeField]
    private GameObject goBtnVolumeOn;
    [SerializeField]
    private GameObject goBtnVolumeOff;
    [SerializeField]
    private GameObject goBtnBBW;
    [SerializeField]
    private GameObject goBtnBBW2;
    [SerializeField]
    private GameObject goBtnFFW;
    [SerializeField]
    private GameObject goBtnFFW2;

    public Transform trSeexSX;
    public Transform trSeexDX;
    public Transform trSeexGaze;

    public TMP_Text txtCurrentTime;
    public TMP_Text txtTotalTime;
    public TMP_Text txtAngle;

    public Image imgFiller;

    public Transform tr_SeexSX;
    public Transform tr_SeexDX;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Pause is shown rather than Play and Volume On rather than Off, matching a video that starts
    /// playing with sound; the second FFW and BBW buttons start hidden.
    /// </summary>
    public void Init()
    {
        goVideoMenu.SetActive(true);
        goVideoControllers.SetActive(false);

        goBtnPlay.SetActive(false);
        goBtnPause.SetActive(true);

        goBtnVolumeOn.SetActive(true);
        goBtnVolumeOff.SetActive(false);

        goBtnFFW.SetActive(true);
        goBtnFFW2.SetActive(false);

        goBtnBBW.SetActive(true);
        goBtnBBW2.SetActive(false);
    }
}
