/*
 * Turns the canvas toward the main camera's view, either copying camera angles every frame or,
 * with stayVisible, easing back only after the view drifts away.
 */
using UnityEngine;

public class canvasRotataion : MonoBehaviour {

    public RotationAxes axes = RotationAxes.onlyX;
    private bool enabled = true;
    public bool stayVisible;

    private float angleY;
    private bool catchme;

    public enum RotationAxes
    {
        XandY,
        onlyX,
        onlyY
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if(stayVisible)
        {
            // The shortest difference across 0/360: 350 and 10 degrees give 20.
            float angleY = Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, Camera.main.transform.eulerAngles.y));

            // Following starts once the yaw gap exceeds 40 degrees and lasts until it falls below
            // 5, so small head movements leave the canvas still.
            if (angleY > 40) catchme = true;
            if (angleY < 5) catchme = false;

            if(catchme)
            {
                // Each frame covers deltaTime * 3 of the remaining gap, about 5 percent at 60 fps.
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, Mathf.LerpAngle(transform.eulerAngles.y, Camera.main.transform.eulerAngles.y, Time.deltaTime * 3f), 0f);
            }

            return;
        }

        // The x angle follows the camera for onlyY and XandY; z is kept.
        transform.eulerAngles = new Vector3(axes == RotationAxes.onlyY || axes == RotationAxes.XandY ? Camera.main.transform.eulerAngles.x : transform.eulerAngles.x, axes == RotationAxes.onlyX || axes == RotationAxes.XandY ? Camera.main.transform.eulerAngles.y : Camera.main.transform.eulerAngles.y, transform.eulerAngles.z) ;
    }
}
