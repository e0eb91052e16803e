/*
 * Plays the attached Animator's FadeIn trigger once the object starts, and its FadeOut trigger
 * whenever FadeOutImage is called.
 */
using UnityEngine;

namespace Interactive360
{
    public class Fade : MonoBehaviour
    {
        Animator anim;

        void Awake()
        {
            anim = GetComponent<Animator>();
        }

        void Start()
        {
            anim.SetTrigger("FadeIn");
        }

        public void FadeOutImage()
        {
            anim.SetTrigger("FadeOut");
        }
    }
}
