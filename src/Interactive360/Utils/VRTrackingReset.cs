/*
 * Recenters XR tracking on every pause and resume, ignoring the pause flag.
 */
using UnityEngine;
using UnityEngine.XR;

namespace Interactive360.Utils
{
    public class VRTrackingReset : MonoBehaviour
    {
        void OnApplicationPause(bool pauseStatus)
        {
            InputTracking.Recenter();
        }

    }
}
