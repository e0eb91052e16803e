/*
 * Turns gaze into a button press when no controller is present. VRInteractiveItem's over/out
 * events set isNear, which fades the icon's CanvasGroup in or out each frame. Separately, when the
 * trGaze transform comes within 0.75 units, a coroutine starts: either a radial fill or a plain
 * timer that invokes m_Button's click after m_WaitTime seconds. Moving back out of range stops
 * that coroutine and empties the fill. A PlayerInput trigger press clicks at once while in range.
 * Event handlers are added in OnEnable and removed in OnDisable so each enable adds them only
 * once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Interactive360.Utils;

namespace Interactive360
{
    [RequireComponent (typeof (VRInteractiveItem))]
    [RequireComponent (typeof (MeshCollider))]
    public class HotspotVideoButtonGaze : MonoBehaviour
    {
        [SerializeField] private Button m_Button;

        private bool isOver;
        private bool isNear;

        private VRInteractiveItem m_InteractiveItem;

        [SerializeField] private CanvasGroup cvgIcon;
        [SerializeField] private Transform trGaze;


        [SerializeField] private Image m_SelectionImage;
        public bool m_UsingFillImage = true;
        [SerializeField] private bool m_HideOnStart = true;
        public float m_WaitTime = 2f;
        private Coroutine m_SelectionFillRoutine;

        private bool m_RadialFilled;
        private bool m_IsSelectionRadialActive;

        private void Awake ()
        {
            // If no Button is assigned in the Inspector, one on this same GameObject is used.
            if (m_Button == null)
            {
                m_Button = GetComponent<Button> ();
            }

            m_InteractiveItem = GetComponent<VRInteractiveItem> ();

           
        }

        private void Start()
        {
            // If no selection image is assigned, the manager's shared highlight circle is used
            // instead.
            if (m_SelectionImage == null)
            {
                if (MANAGER.instance != null)
                {
                    m_SelectionImage = MANAGER.instance.imgHighlightCircle;
                }
            }
            m_SelectionImage.fillAmount = 0;
            if (m_HideOnStart)
            {
                Hide();
            }
           
        }


        public void Hide()
        {
            m_SelectionImage.gameObject.SetActive(false);
            // Clearing this flag stops Update's exit branch from stopping a coroutine or resetting
            // the fill after a completed selection.
            m_IsSelectionRadialActive = false;
            m_SelectionImage.fillAmount = 0;
        }

        public void Show()
        {
            m_SelectionImage.gameObject.SetActive(true);
            m_IsSelectionRadialActive = true;
        }


        private void ProcessTriggerDown()
        {
            // A trigger press counts only while the gaze is within range.
            if (isOver)
                m_Button.onClick.Invoke();
        }


        void Update()
        {
            if (MANAGER.instance.hasController) return;

            // Lerp with t = deltaTime*2 closes a fixed share of the remaining gap each frame, e.g.
            // alpha 0 and deltaTime 0.02 give 0.04.
            if (isNear && cvgIcon.alpha<1.0f)
            {
                cvgIcon.alpha = Mathf.Lerp(cvgIcon.alpha, 1.0f, Time.deltaTime * 2);
            }
            else
                if (!isNear && cvgIcon.alpha>0.0f)
            {
                cvgIcon.alpha = Mathf.Lerp(cvgIcon.alpha, 0.0f, Time.deltaTime * 2);
            }





            // The coroutine starts only on the frame isOver turns from false to true, so it runs
            // once for each entry into range.
            if (Vector3.Distance (transform.position, trGaze.position) < 0.75f)
            {
                if (!isOver && !MANAGER.instance.hasController)
                {
                    if (m_UsingFillImage)
                    {
                        m_SelectionFillRoutine = StartCoroutine (FillSelectionRadial ());
                    }
                    else
                    {
                        m_SelectionFillRoutine = StartCoroutine (WaitAndClick ());
                    }
                }

                isOver = true;
            }
            else
            {
                // Leaving range cancels the fill, or the timed click, and resets the fill to empty.
                if (isOver && (m_IsSelectionRadialActive || !m_UsingFillImage))
                {
                    if (m_SelectionFillRoutine != null)
                        StopCoroutine (m_SelectionFillRoutine);
                    m_SelectionImage.fillAmount = 0;
                }
                isOver = false;
            }
        }


        private void OnEnable()
        {
            m_InteractiveItem.OnOver += HandleOver;
            m_InteractiveItem.OnOut += HandleOut;
            PlayerInput.onTriggerDown += ProcessTriggerDown;
            // The icon starts fully transparent on each enable, so it fades in only once the item
            // reports the gaze over it.
            cvgIcon.alpha = 0.0f;

        }


        private void OnDisable()
        {
            m_InteractiveItem.OnOver -= HandleOver;
            m_InteractiveItem.OnOut -= HandleOut;
            PlayerInput.onTriggerDown -= ProcessTriggerDown;
        }
       
        private IEnumerator FillSelectionRadial()
        {
            m_RadialFilled = false;

            Show();

           

            float timer = 0f;
            m_SelectionImage.fillAmount = 0;

            while (timer < m_WaitTime)
            {
                // The fraction of wait time used, e.g. 0.5 s of 2 s gives 0.25.
                m_SelectionImage.fillAmount = timer / m_WaitTime;
                timer += Time.deltaTime;

                yield return null;
            }

            // The loop ends before it writes a full value, so the fill is set to 1 here before the
            // click.
            m_SelectionImage.fillAmount = 1;
            m_IsSelectionRadialActive = false;
            m_RadialFilled = true;
            m_Button.onClick.Invoke ();
            Hide();
        }

        private IEnumerator WaitAndClick()
        {
            yield return new WaitForSeconds (m_WaitTime);
            // The click is skipped if the gaze is no longer in range when the wait ends.
            if (isOver)
                m_Button.onClick.Invoke ();
        }

        private void HandleOver()
        {
            isNear = true;
        }

        private void HandleOut()
        {
            isNear = false;
        }
    }
}
