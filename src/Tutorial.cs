/*
 * A one-time tutorial pause. On the first Player entry it sets player.tutorial so Player stops
 * writing Time.timeScale, then iTween eases the time scale from 1 to 0.03 over one second. A mouse
 * press or the ball leaving the trigger ends the pause and hides the finger, so Player's ground
 * check sets time again.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
    bool jumped;
    bool go;
    bool trigged;
    Player player;
    public GameObject FingerAnim;
    public Animation Animus;
    public iTween.EaseType es;
	// Use this for initialization
	void Start () {
        // The finger animation plays at ten times its speed.
        Animus["FingerAnimation"].speed = 10;
    }
	
	// Update is called once per frame
	void Update () {
        if (go == true) {
            if (Input.GetMouseButtonDown(0)) {
                go = false;
                jumped = true;

                player.tutorial = false;
                FingerAnim.SetActive(false);
            }
        }
    }

    void OnTriggerEnter (Collider col) {
        if (trigged == false) {
            if (col.name == "Player") {
                go = true;
                player = col.GetComponent<Player>();

                player.tutorial = true;

                trigged = true;
                // ignoretimescale keeps the tween running while it shrinks the very time scale it
                // would otherwise depend on.
                iTween.ValueTo(this.gameObject, iTween.Hash("time", 1f, "easetype", es, "from", 1, "to", 0.03f, "onupdate", "TimeUpdate" , "ignoretimescale" , true));
            }
        }

    }

    void OnTriggerExit (Collider col) {
        if (go == true) {
            if (col.name == "Player") {
                go = false;
                jumped = true; 
                player.tutorial = false;
                FingerAnim.SetActive(false);

            }
        }
    }

    void TimeUpdate (float t) {
        Time.timeScale = t;
        // Shows the finger only near the end of the slowdown, and only if the tutorial hasn't been
        // ended yet.
        if (go && t < 0.04f)
            FingerAnim.SetActive(true);
    }
}
