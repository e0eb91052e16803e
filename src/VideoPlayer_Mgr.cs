/*
 * Empty component: Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.Video;

public class VideoPlayer_Mgr : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
