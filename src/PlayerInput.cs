using System;
using UnityEngine;

/// <summary>
/// Tells the scripts which object the pointer comes from (the head for gaze, the right controller
/// otherwise) and when the index trigger goes down and up.
/// </summary>
public class PlayerInput : MonoBehaviour
{
    public static event Action<OVRInput.Controller, GameObject> OnControllerSource;
    public static event Action onTriggerDown;
    public static event Action onTriggerUp;

    [SerializeField] GameObject goCenterEyeAnchor;
    [SerializeField] GameObject goRightControllerAnchor;

    private OVRInput.Controller m_Controller;

    // Sent in Start, so every listener has an origin from the first Update.
    void Start()
    {
        m_Controller = OVRInput.GetActiveController();
        SendSource();
    }

    void Update()
    {
        if (OVRInput.GetActiveController() != m_Controller) {
            m_Controller = OVRInput.GetActiveController();
            SendSource();
        }

        if (OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger)) {
            onTriggerDown?.Invoke();
        }
        if (OVRInput.GetUp(OVRInput.Button.PrimaryIndexTrigger)) {
            onTriggerUp?.Invoke();
        }
    }

    // None and Touchpad mean gaze: the ray comes from the head.
    void SendSource()
    {
        bool gaze = m_Controller == OVRInput.Controller.None || m_Controller == OVRInput.Controller.Touchpad;
        OnControllerSource?.Invoke(m_Controller, gaze ? goCenterEyeAnchor : goRightControllerAnchor);
    }
}
