/*
 * Enables the assigned canvas on wake with the largest sorting order, drawing it above
 * lower-ordered canvases.
 */
using UnityEngine;

namespace Interactive360.Utils
{
    public class VRCameraUI : MonoBehaviour
    {
        [SerializeField] private Canvas m_Canvas;

        void Awake()
        {
            m_Canvas.enabled = true;
            m_Canvas.sortingOrder = short.MaxValue;
            Canvas.ForceUpdateCanvases();
        }

    }
}
