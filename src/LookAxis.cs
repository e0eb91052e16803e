using UnityEngine;

public class LookAxis : MonoBehaviour {

    [SerializeField]
    private Transform target;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        transform.LookAt(target);
        // Keeping only the yaw makes the object turn to face the target without tilting up or
        // down.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }
}
