/*
 * Plays the attached animation and sound when Spring is called; Player calls it from its trigger
 * exit handlers.
 */
using UnityEngine;

public class Springer_Script : MonoBehaviour {

    Animation animus;
    AudioSource Audio;


	// Use this for initialization
	void Start () {
        animus = GetComponent<Animation>();
        Audio = GetComponent<AudioSource>();
	}


    void OnTriggerExit (Collider col) {
        if (col.name == "Player") {
            
        }
    }

    public void Spring () {
        animus.Play();
        Audio.Play();
    }
}
