/*
 * Pulls a rigidbody projectile down with its own acceleration, takes pushes through gForce, and on
 * hitting the masked layer spawns explode at its position and destroys itself.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	private LayerMask lm1;

	private Rigidbody rb;
	private Vector3 speed = Vector3.zero;
	
	public Object explode;
	// Use this for initialization
	void Awake () {
		lm1 = 256;
		rb = GetComponent<Rigidbody> ();
	}

	void FixedUpdate () {
		rb.AddForce (new Vector3(0f,-20f,0f), ForceMode.Acceleration);

	}
	
	public void gForce (Vector3 force) {
		rb.AddForce (force, ForceMode.Force);
	}

	void OnCollisionEnter (Collision col) {
		// 256 has only bit 8 set, so only collisions with layer 8 objects explode.
		if (((1 << col.gameObject.layer) & lm1.value) != 0) {
			GameObject expl = (GameObject)Instantiate(explode);
			expl.transform.position = transform.position;
			Destroy (gameObject);
		}
	}
}
