/*
 * A one-shot cannon. The first time Player enters its trigger, it shows the flash light and waits
 * 0.1 s. It then plays its sound, spawns a bullet under Cannon, pushes it along Cannon's negative
 * right axis scaled by force, and plays its animation.
 */
using UnityEngine;
using System.Collections;

public class Shooter : MonoBehaviour {


    public float force;
    public Object bullet;
    bool shot;
    public Animation animus;

    AudioSource Audio;
    public AudioClip shootClip;

    public Transform Cannon;

    public GameObject flashLight;

	void Start () {
        animus = GetComponent<Animation>();
        // The audio source is added at runtime and set up with the shot clip.
        Audio = gameObject.AddComponent<AudioSource>();
        Audio.clip = shootClip;
        Audio.volume = 0.9f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void shoot() {
        flashLight.SetActive(true);

        StartCoroutine(shootIE());
    }

    IEnumerator shootIE () {
        yield return new WaitForSeconds(.1f);
        Audio.Play();

        Bullet bull = (Instantiate(bullet) as GameObject).GetComponent<Bullet>();

        bull.transform.parent = Cannon.transform;
        // The bullet starts 0.8 units along Cannon's local negative z.
        bull.transform.localPosition = new Vector3(0, 0, -.8f);
        bull.gForce(-Cannon.right * force);
        animus.Play();
    }

    void OnTriggerEnter(Collider col) {
        if (col.name == "Player" && shot == false) {
            shot = true;
            shoot();
        }
    }
}
