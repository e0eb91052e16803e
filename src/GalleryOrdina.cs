/*
 * Fans this object's children out around the vertical axis, centred on the middle one. Awake
 * clears children left in the scene, CreaHotSpot adds empty scaled children, and LeggiItems must
 * run after they exist to collect them, set their yaws and recentre the UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GalleryOrdina : MonoBehaviour {

    public static GalleryOrdina instance;

    public List<GameObject> listaItems;

    private GameObject goGalleryContainer;

    [SerializeField]
    private float grad = 40f;

    [SerializeField]
    public background_Mgr m_background;

    private void Awake()
    {
        instance = this;

        foreach (Transform item in transform)
        {
            Destroy(item.gameObject);
        }
    }

    public GameObject CreaHotSpot(string _name)
    {
        // Each call replaces this field with the newest container; earlier containers stay
        // parented here.
        goGalleryContainer = new GameObject();
        goGalleryContainer.transform.SetParent(transform);
        goGalleryContainer.transform.localPosition = new Vector3(0f, 1f, 0f);
        goGalleryContainer.transform.localEulerAngles = Vector3.zero;
        goGalleryContainer.transform.localScale = Vector3.one * 0.6f;
        goGalleryContainer.name = _name;

        return goGalleryContainer;
    }

    public void LeggiItems()
    {
        listaItems = new List<GameObject>();
        foreach (Transform item in transform)
        {
            listaItems.Add(item.gameObject);
        }

        Posiziona();
        transform.eulerAngles = Vector3.zero;

        MANAGER.instance.RecenterUI();
    }

    private void Posiziona()
    {
        bool anDispari = (listaItems.Count % 2 == 1);

        float rd = Mathf.RoundToInt(listaItems.Count / 2f-(anDispari ? 0.2f : 0f));
        // With five items and grad 40, rd is 2 and yaws run -80, -40, 0, 40, 80; with four, rd is
        // 1.5, giving -60, -20, 20, 60.
        rd = (listaItems.Count-1) / 2f;

        int counter = 0;
        foreach (GameObject item in listaItems)
        {
            item.transform.localEulerAngles = new Vector3(0f, counter * grad - rd * grad, 0f);
            counter++;
        }
    }

    private void Update()
    {
        // Resetting every frame keeps the fan aligned with its parent.
        transform.localEulerAngles = Vector3.zero;
    }

}
