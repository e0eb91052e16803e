using UnityEngine;
using UnityEngine.Events;

namespace Interactive360.Utils
{
    /// <summary>
    /// Casts a ray each frame from the current controller or view origin. It sends Over and Out to
    /// the VRInteractiveItem under the ray, places the reticle, and draws the pointer line.
    /// </summary>
    public class VREyeRaycaster : MonoBehaviour
    {
        [SerializeField] private Transform m_Camera;                        // This transform is used to determine the aiming vector. It should point straight ahead from the users's point of view.
        [SerializeField] private LayerMask m_ExclusionLayers;               // Layers to exclude from the raycast.
        [SerializeField] private Reticle m_Reticle;                         // If included, position and pointing will automatically be handled by this component.
        [SerializeField] private bool m_ShowDebugRay;                       // Optionally show the debug ray.
        [SerializeField] private float m_DebugRayLength = 5f;               // Debug ray length.
        [SerializeField] private float m_DebugRayDuration = 1f;             // How long the Debug ray will remain visible.
        [SerializeField] private float m_RayLength = 500f;                  // How far into the scene the ray is cast.

        public VRInteractiveItem m_CurrentInteractible;                     // The current interactive item
        private VRInteractiveItem m_LastInteractible;                       // The last interactive item
        public LineRenderer m_LineRenderer;
        public float m_Distance = 10f;
        private Transform m_CurrentOrigin;


        public event System.Action<RaycastHit> OnRaycasthit; // This event is called every frame that the user's gaze is over a collider.


        public VRInteractiveItem CurrentInteractible // Current VR (360) Interactive Item
        {
            get { return m_CurrentInteractible; }
        }


        void Awake()
        {
            // These PlayerInput events are subscribed through the class, not an instance. They are
            // removed in OnDestroy, so origin updates still arrive while this component is
            // disabled.
            PlayerInput.OnControllerSource += UpdateOrigin;

            PlayerInput.onTriggerDown += TriggerDown;
            PlayerInput.onTriggerUp += TriggerUp;
        }

        void OnDestroy()
        {
            PlayerInput.OnControllerSource -= UpdateOrigin;

            // unsubscribe trigger event
            PlayerInput.onTriggerDown -= TriggerDown;
            PlayerInput.onTriggerUp -= TriggerUp;
        }
        void Update()
        {
            // UpdateOrigin must run before the first Update, or m_CurrentOrigin is null here. The
            // line shows only when the origin's name matches this string exactly.
            if(m_CurrentOrigin.gameObject.name== "RightControllerAnchor")
            {
                this.m_LineRenderer.gameObject.SetActive(true);
                this.m_LineRenderer.enabled = true;

                // In the "PLAYER" state the line's visibility follows the current controller
                // object.
                if(MANAGER.instance._uiState == "PLAYER")
                {
                    this.m_LineRenderer.gameObject.SetActive(MANAGER.instance.goCurrentController.activeSelf);
                    this.m_LineRenderer.enabled = MANAGER.instance.goCurrentController.activeSelf;
                }
            }
            else
            {
                this.m_LineRenderer.enabled = false;
                this.m_LineRenderer.gameObject.SetActive(false);
            }

            EyeRaycast();
        }

        private void TriggerDown()
        {
        }

        private void TriggerUp()
        {
        }


        void UpdateOrigin(OVRInput.Controller controller, GameObject controllerObject)
        {
            m_CurrentOrigin = controllerObject.transform;

            Debug.Log(controllerObject.name+ " ** "+ (controller==OVRInput.Controller.Touchpad).ToString() + " ** "+ (controller == OVRInput.Controller.None).ToString()  + " ** " + controller.ToString()); 

            // Touchpad or None means the ray comes from the head, so the pointer line is hidden.
            if(controller == OVRInput.Controller.Touchpad || controller== OVRInput.Controller.None)
            {
                this.m_LineRenderer.enabled = false;
                this.m_LineRenderer.gameObject.SetActive(false);
            }
            else
            {
                this.m_LineRenderer.gameObject.SetActive(true);
                this.m_LineRenderer.enabled = true;
            }
        }

        void EyeRaycast()
        {
            // Show the debug ray if required
            if (m_ShowDebugRay)
            {
                Debug.DrawRay(m_CurrentOrigin.position, m_CurrentOrigin.forward * m_DebugRayLength, Color.blue, m_DebugRayDuration);
            }

            // added custom controller origin 
            Ray ray = new Ray(m_CurrentOrigin.position, m_CurrentOrigin.forward);
            RaycastHit hit;

            // Do the raycast forweards to see if we hit an interactive item
            if (Physics.Raycast(ray, out hit, m_RayLength, ~m_ExclusionLayers))
            {
                // Only the collider's own GameObject is searched. A hit without an item sets the
                // current item to null, which counts as a change and sends Out to the previous
                // item.
                VRInteractiveItem interactible = hit.collider.GetComponent<VRInteractiveItem>(); //attempt to get the VRInteractiveItem on the hit object
                m_CurrentInteractible = interactible;

                // If we hit an interactive item and it's not the same as the last interactive item, then call Over
                if (interactible && interactible != m_LastInteractible)
                {
                    interactible.Over();
                }

                // Deactive the last interactive item 
                if (interactible != m_LastInteractible)
                {
                    DeactiveLastInteractible();
                }

                m_LastInteractible = interactible;

                // Something was hit, set at the hit position.
                if (m_Reticle)
                {
                    m_Reticle.SetPosition(hit);

                    // On a hit the highlight circle is full at half alpha. On a miss its fill
                    // drops to zero.
                    if (MANAGER.instance.hasController)
                    {
                        MANAGER.instance.imgHighlightCircle.gameObject.SetActive(true);
                        MANAGER.instance.imgHighlightCircle.fillAmount = 1.0f;
                        MANAGER.instance.imgHighlightCircle.color = new Color(MANAGER.instance.imgHighlightCircle.color.r, MANAGER.instance.imgHighlightCircle.color.g, MANAGER.instance.imgHighlightCircle.color.b, 0.5f);
                    }
                }

                if (OnRaycasthit != null)
                {
                    OnRaycasthit(hit);
                }
            }
            else
            {
                // Nothing was hit, deactive the last interactive item.
                DeactiveLastInteractible();
                m_CurrentInteractible = null;

                // Position the reticle at default distance.
                if (m_Reticle)
                {
                    m_Reticle.SetPosition();

                    if (MANAGER.instance.hasController)
                    {
                        MANAGER.instance.imgHighlightCircle.gameObject.SetActive(true);
                        MANAGER.instance.imgHighlightCircle.fillAmount = .0f;
                    }
                }
            }

            if (MANAGER.instance.hasController)
            {
                // The line length is m_Distance × 0.1 regardless of the hit. With the default 10
                // it is 1 unit long.
                Vector3 endPosition = m_CurrentOrigin.position + (m_CurrentOrigin.forward * m_Distance * .1f);
                this.m_LineRenderer.SetPosition(0, m_CurrentOrigin.position);
                this.m_LineRenderer.SetPosition(1, endPosition);
            }
        }

        void DeactiveLastInteractible()
        {
            // Repeated misses send Out only once, because the reference is cleared after the first
            // one.
            if (m_LastInteractible == null)
                return;

            m_LastInteractible.Out();
            m_LastInteractible = null;
        }


        void HandleUp()
        {
            if (m_CurrentInteractible != null)
            {
                m_CurrentInteractible.Up();
            }
        }


        void HandleDown()
        {
            if (m_CurrentInteractible != null)
            {
                m_CurrentInteractible.Down();
            }
        }


        void HandleClick()
        {
            if (m_CurrentInteractible != null)
            {
                m_CurrentInteractible.Click();
            }
        }


        void HandleDoubleClick()
        {
            if (m_CurrentInteractible != null)
            {
                m_CurrentInteractible.DoubleClick();
            }
        }
    }
}
