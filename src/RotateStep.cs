/*
 * Turns the object -30 degrees around its forward axis each time step seconds pass.
 */
using UnityEngine;

public class RotateStep : MonoBehaviour {

    [SerializeField]
    private float step = 0.05f;

    private float walker;

    void Update()
    {
        walker += Time.deltaTime;
        if(walker >= step)
        {
            walker = 0;
            transform.Rotate(Vector3.forward, -30f);
        }
    }

}
