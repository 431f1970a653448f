/*
 * Spins the object around its vertical axis at rotateSpeed degrees per second.
 */
using UnityEngine;

public class spinCube : MonoBehaviour {

	public float rotateSpeed = 10f;
	
	void Update ()
	{
		gameObject.transform.RotateAround (transform.position, Vector3.up, rotateSpeed * Time.deltaTime);
	}
}
