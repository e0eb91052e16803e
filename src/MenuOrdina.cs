/*
 * Lays its children out as a fan of 20-degree yaw steps and lets a child's name fix its slot.
 * CreaHotSpot adds empty children at the origin, LeggiItems collects them, sets their yaws and
 * recentres the UI, and SetPins then forwards a message to each collected item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuOrdina : MonoBehaviour {

    public static MenuOrdina instance;

    public int type = 1;

    public List<GameObject> listaItems;


    [SerializeField]
    public background_Mgr m_background;

    private void Awake()
    {
        instance = this;
    }

    public GameObject CreaHotSpot(string _name)
    {
        GameObject go = new GameObject();
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one * 0.4f;
        go.name = _name;

        return go;
    }

    public void LeggiItems()
    {
        listaItems = new List<GameObject>();
        foreach (Transform item in transform)
        {
            listaItems.Add(item.gameObject);
        }

        if (listaItems.Count == 3)
        {
        }
        else if (listaItems.Count == 2)
        {
        }

        float grad = 180f / listaItems.Count;
        if (type == 0) grad = 360 / 180f * 25;
        else if (type == 1) grad = 180 / 7f;

        grad = 20f;
        bool anDispari = (listaItems.Count % 2 == 1);

        float rd = Mathf.RoundToInt(listaItems.Count / 2f-(anDispari ? 0.2f : 0f));
        rd = (listaItems.Count-1) / 2f;

        int counter = 0;

        foreach (GameObject item in listaItems)
        {
            // A name like "3|x" takes slot 2, its prefix minus one; with three items rd is 1, so
            // its yaw is (2 - 1) * 20 = 20. Names with no "|" after the first character use their
            // list position, and a prefix that is not an integer makes int.Parse throw.
            item.transform.localEulerAngles = new Vector3(0f, (item.name.IndexOf("|") > 0 ? int.Parse(item.name.Split('|')[0]) - 1 : counter) * grad - rd * grad, 0f);
            counter++;
        }

        MANAGER.instance.RecenterUI();
    }

    public void SetPins()
    {
        foreach (GameObject item in listaItems)
        {
            // Reaches each item and its descendants, skipping silently those without a SetPins
            // method; listaItems must already be filled by LeggiItems.
            item.BroadcastMessage("SetPins", SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Update()
    {
        transform.localEulerAngles = Vector3.zero;

        if (Input.GetKeyDown(KeyCode.S))
        {
            // Sorted by name, the "priority|id" key that LeggiItems lays the items out by.
            listaItems.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
    }
}
