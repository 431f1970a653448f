using UnityEngine;

/// <summary>
/// Copies the ball's position each frame; disabling stops the copying.
/// </summary>
public class Trailor : MonoBehaviour {

    Transform obj;
    Transform me;

	// Use this for initialization
	void Start () {
        me = transform;
        obj = FindObjectOfType<Player>().transform;
	}
	
	// Update is called once per frame
	void Update () {
        me.position = obj.position;
	}

    public void Stop () {
        this.enabled = false;
    }
}
