using UnityEngine;

namespace Interactive360.Utils
{
    /// <summary>
    /// Puts the reticle where the ray hits, or at its default distance along the current origin.
    /// </summary>
    public class Reticle : MonoBehaviour
    {
        [SerializeField] private float m_DefaultDistance = 5f;

        private Transform m_CurrentOrigin;

        void Awake()
        {
            PlayerInput.OnControllerSource += UpdateOrigin;
        }

        void OnDestroy()
        {
            PlayerInput.OnControllerSource -= UpdateOrigin;
        }

        void UpdateOrigin(OVRInput.Controller controller, GameObject controllerObject)
        {
            m_CurrentOrigin = controllerObject.transform;
        }

        public void SetPosition()
        {
            transform.position = m_CurrentOrigin.position + m_CurrentOrigin.forward * m_DefaultDistance;
        }

        public void SetPosition(RaycastHit hit)
        {
            transform.position = hit.point;
        }
    }
}
