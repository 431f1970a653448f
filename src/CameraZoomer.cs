/*
 * Moves a camera vertically with the player and animates its field of view. Start records the
 * height offset to the player and the base field of view. While follow is set, Update eases the
 * camera toward that offset. Each zoom effect is a coroutine that sets the field of view to the
 * base minus an AnimationCurve value, steps the curve key, waits 0.01 s, and starts itself again
 * until the key passes a limit. The skin zooms also tween the camera height with iTween.
 */
using UnityEngine;
using System.Collections;

public class CameraZoomer : MonoBehaviour {
	public float time, zoom;
	public iTween.EaseType easeType;
	public float time2;
	public float zoom2;
	public iTween.EaseType easeType2;

	public Hashtable paramTable = new Hashtable();
	public Hashtable paramTable2 = new Hashtable();

	private Camera kamera;

	private float startZoomDelta = 5f;
	
	private bool first = false, second = false ;
	
	private bool follow = false;

	public GameObject player;
	private float distance;

	private bool distanced = false;
	
	public float maxDistance = 0;
	public float delta = 0;
	public float velocity = 0;
	
	private float x, z;
	
	private bool injump = false;


	public AnimationCurve curve;
	private float startSize;
	private float curveKey = 0f;

	public AnimationCurve curve2;
	private float curve2Key = 0f;
	// Use this for initialization
	void Start () {
		distance = transform.position.y - player.transform.position.y;
		kamera = GetComponent<Camera> ();
		startSize = kamera.fieldOfView;
	}
	
	// Update is called once per frame
	void Update () {
			if (follow) {
			// If the target height is at or below the camera, close 2% of the gap each frame;
			// otherwise rise by velocity each frame instead of snapping up.
			if (player.transform.position.y + distance <= transform.position.y) {
					transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, player.transform.position.y + distance, 0.02f), transform.position.z);
				} else {
					transform.position += new Vector3(0f, velocity, 0f);
				}
			}
	}

	IEnumerator playZoomIE(float delay) {
		// The curve output is scaled by startZoomDelta, so a curve value of 1 narrows the view by
		// 5.
		kamera.fieldOfView = startSize - curve.Evaluate (curveKey)*startZoomDelta;
		curveKey += 0.07f;
		yield return new WaitForSeconds (delay);
		// With steps of 0.07, the key reaches 3.5 after about 50 passes and then resets for the
		// next PlayZoom.
		if (curveKey < 3.5f) {
			StartCoroutine (playZoomIE (0.01f));
		} 
		else {
			curveKey = 0f;
		}
	}
	
	IEnumerator skinZoomInIE(float delay) {
		kamera.fieldOfView = startSize - curve2.Evaluate (curve2Key);
		curve2Key += 0.1f;
		yield return new WaitForSeconds (delay);
		if (curve2Key < 4f) {
			StartCoroutine (skinZoomInIE (0.01f));
		} 
		else {
			curve2Key = 0f;
		}
	}

	IEnumerator skinZoomOutIE(float delay) {
		kamera.fieldOfView = startSize - curve2.Evaluate (curve2Key);
		curve2Key -= 0.07f;
		yield return new WaitForSeconds (delay);
		if (curve2Key > 0f) {
			StartCoroutine (skinZoomOutIE (0.01f));
		} 
		else {
			curve2Key = 0f;
		}
	}


	public void PlayZoom () {
		StartCoroutine (playZoomIE (0.01f));
	}

	void Upgrade (float size) {
		kamera.orthographicSize = size;
	}

	void endtween() {
		distanced = false;
	}


	public void setFollow (bool follow) {
				this.follow = follow;
		}

	public void restartCam () {
		transform.position = new Vector3 (transform.position.x, player.transform.position.y + distance, transform.position.z);
		}

	public void InitialZoom () {
		kamera.fieldOfView = startSize;
	}

	public void inSkins () {
		iTween.MoveTo (gameObject, iTween.Hash ("time", 0.5f, "y", 3.3f, "easetype", iTween.EaseType.linear));
		StartCoroutine (skinZoomInIE (0.01f));
	}

	public void OutSkins () {
		iTween.MoveTo (gameObject, iTween.Hash ("time", 0.5f, "y", 2.47f, "easetype", iTween.EaseType.linear));
		// The zoom-out starts at 1.20037 on curve2, not where the zoom-in stopped, and steps down
		// to 0.
		curve2Key = 1.20037f;
		StartCoroutine (skinZoomOutIE (0.01f));
	}


}
