using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Interactive360.Utils
{
    /// <summary>
    /// Fills a bar while gaze stays on m_Interactable. When the bar is full it invokes that
    /// object's Button onClick and raises OnBarFilled.
    /// </summary>
    public class SelectionSlider : MonoBehaviour
    {
        [SerializeField] private GameObject m_Interactable;             // The interactive object that will have the slider attached.
        [SerializeField] private AudioSource m_Audio;                   // Optional reference to the AudioSource, stored in case no audio clips are defined.
        [SerializeField] private AudioClip m_OnOverClip;                // Optional audio clip that is played when gaze is over the interactive object.
        [SerializeField] private AudioClip m_OnFilledClip;              // Optional audio clip for when the bar has filled.
        [SerializeField] private Slider m_Slider;                       // Optional reference to the slider to fill under the controller.
        [SerializeField] private GameObject m_BarCanvas;                // Optional reference to the canvas containing the slider. Used to toggle when it fills.
        [SerializeField] private Renderer m_Renderer;                   // Optional reference to the renderer to set a float property on. This can be used in combination with the slider or by itself.
        [SerializeField] private SelectionRadial m_SelectionRadial;     // Optional reference to the radial selection component. If this is added, m_Duration is overwritten with its time.
        [SerializeField] private Collider m_Collider;                   // Reference to the collider.
        [SerializeField] private bool m_DisableOnBarFill;               // Whether this component should be disabled once the bar has filled.
        [SerializeField] private bool m_DisappearOnBarFill;             // Whether this component should disappear once the bar has filled (toggles canvas on/off).
        [SerializeField] private float m_Duration = 2f;                 // How long the slider takes to fill from nothing to everything.
        private Button m_Button;
        private VRInteractiveItem m_InteractiveItem;
        private bool m_BarFilled;
        private bool m_GazeOver;
        private float m_Timer;
        private Coroutine m_FillBarRoutine;

        // This property name is for a material property to be animated in shaders.
        private const string k_SliderMaterialPropertyName = "_SliderValue";


        public event System.Action OnBarFilled;


        void Awake ()
        {
            // m_Interactable must carry both a Button and a VRInteractiveItem, because OnEnable
            // and FillBar use them without null checks.
            m_Button = m_Interactable.GetComponent<Button>();
            m_InteractiveItem = m_Interactable.GetComponent<VRInteractiveItem>();
        }


        void OnEnable ()
        {
            m_InteractiveItem.OnOver += HandleOver;
            m_InteractiveItem.OnOut += HandleOut;
        }


        void OnDisable ()
        {
            m_InteractiveItem.OnOver -= HandleOver;
            m_InteractiveItem.OnOut -= HandleOut;
        }

        /// <summary>
        /// Callers can yield on this. It clears m_BarFilled first, so it finishes only on a fill
        /// that completes after it starts.
        /// </summary>
        public IEnumerator WaitForBarToFill()
        {
            if (m_BarCanvas && m_DisappearOnBarFill)
            {
                m_BarCanvas.SetActive(true);
            }

            m_BarFilled = false;
            m_Timer = 0f;
            SetSliderValue(0f);

            // Waits one frame per pass until FillBar sets m_BarFilled.
            while (!m_BarFilled)
            {
                yield return null;
            }

            if (m_BarCanvas && m_DisappearOnBarFill)
            {
                m_BarCanvas.SetActive(false);
            }
        }


        /// <summary>
        /// Example: with m_Duration 2 at 60 fps, each frame adds about 0.0167 s and the value rises
        /// about 0.0083, so filling takes about 120 frames. An assigned SelectionRadial overrides
        /// the duration.
        /// </summary>
        private IEnumerator FillBar ()
        {
            m_Timer = 0f;

            // If there is a radial progress bar...
            float fillTime = m_SelectionRadial != null ? m_SelectionRadial.SelectionDuration : m_Duration;

            // ... this timer calculates the progress.
            while (m_Timer < fillTime)
            {
                m_Timer += Time.deltaTime;
                // On the last frame the ratio can slightly pass 1, for example 2.01 / 2 = 1.005.
                // The Slider clamps this, but the material property gets the raw value.
                SetSliderValue(m_Timer / fillTime);

                yield return null;

                // Checked after the yield, so losing gaze during a frame drops progress back to
                // zero instead of pausing it.
                if (!m_GazeOver)
                {
                    m_Timer = 0f;
                    SetSliderValue(0f);
                    yield break;
                }
            }

            m_BarFilled = true;

            // Calling onClick directly runs its listeners without the Button's interactable check.
            m_Button.onClick.Invoke();

            OnBarFilled?.Invoke();

            // And turn off this component.
            if (m_DisableOnBarFill)
            {
                // Disabling runs OnDisable, which unsubscribes from OnOver and OnOut, so no
                // further fill starts until the component is re-enabled.
                enabled = false;
            }
        }


        private void SetSliderValue (float sliderValue)
        {
            if (m_Slider)
            {
                m_Slider.value = sliderValue;
            }

            if (m_Renderer)
            {
                // sharedMaterial changes every renderer using this material, not just this one.
                m_Renderer.sharedMaterial.SetFloat(k_SliderMaterialPropertyName, sliderValue);
            }
        }


        private void HandleDown()
        {
            if (m_GazeOver)
            {
                m_FillBarRoutine = StartCoroutine(FillBar());
            }
        }


        private void HandleUp()
        {
            if (m_FillBarRoutine != null)
            {
                StopCoroutine(m_FillBarRoutine);
            }

            // Reset the fill amount.
            m_Timer = 0f;
            SetSliderValue(0f);
        }


        private void HandleOver()
        {
            m_GazeOver = true;
            // Filling starts on gaze alone, with no button press.
            m_FillBarRoutine = StartCoroutine(FillBar());

            // Play the audio for when the user is over the collider.
            if (m_Audio != null)
            {
                m_Audio.clip = m_OnOverClip;
                m_Audio.Play();
            }
        }


        private void HandleOut()
        {
            m_GazeOver = false;

            // Stopping the routine keeps onClick from firing after gaze has left.
            if (m_FillBarRoutine != null)
            {
                StopCoroutine(m_FillBarRoutine);
            }

            // Reset the fill amount.
            m_Timer = 0f;
            SetSliderValue(0f);
        }
    }
}
