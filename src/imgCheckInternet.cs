/*
 * Shows its image only while offline, checked each time the object is enabled rather than every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class imgCheckInternet : MonoBehaviour {

    private Image m_image;

    [SerializeField]
    private GameObject vR;

    // Use this for initialization
    void Awake()
    {
        m_image = GetComponent<Image>();
    }

    private void OnEnable()
    {
        m_image.enabled = !gg_WEB_REQUEST.gg_WebRequest.instance.isOnline;
    }
}
