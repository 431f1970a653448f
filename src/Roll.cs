using UnityEngine;

public class Roll : MonoBehaviour {

    public Vector3 rotation;

	// Use this for initialization
	void Start () {
        
	
	}
	
	// Update is called once per frame
	void Update () {

        // Degrees per second, independent of frame rate.
        this.transform.eulerAngles += rotation * Time.deltaTime;
	}
}
