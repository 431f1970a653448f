using UnityEngine;

public class TrapTriangle : MonoBehaviour {

    Animation animus;
	// Use this for initialization
	void Start () {
        animus = GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Plays its animation for any entry by the Player, with no one-shot guard.
    /// </summary>
    void OnTriggerEnter (Collider col) {
        if (col.name == "Player")
            animus.Play();
    }
}
