using UnityEngine;

/// <summary>
/// Keeps this object on the tower axis at the ball's height.
/// </summary>
public class PlayerJoint : MonoBehaviour {
    public Transform player;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        this.transform.position = new Vector3(0, player.position.y, 0);
	}
}
