/*
 * Each frame sets skin's yaw to its starting yaw plus AniFloat, keeping the starting x and z.
 */
using UnityEngine;

public class ActiveSkinAnimation : MonoBehaviour {
	public float AniFloat;
	public Transform skin;
	private Vector3 startR;
	// Use this for initialization
	void Start () {
		startR = skin.eulerAngles;
	}
	
	void Update () {
		skin.eulerAngles = new Vector3 (startR.x, startR.y+AniFloat, startR.z);
	}
}
