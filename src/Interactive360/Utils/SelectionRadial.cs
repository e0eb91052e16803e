/*
 * Exposes how long a gaze selection takes: two seconds unless the scene sets another value.
 */
using UnityEngine;

namespace Interactive360.Utils
{
    public class SelectionRadial : MonoBehaviour
    {
        [SerializeField] private float m_SelectionDuration = 2f;

        public float SelectionDuration { get { return m_SelectionDuration; } }
    }
}
