/*
 * On the first run, with no "firstrun" key, writes default PlayerPrefs. After 3 seconds it
 * destroys the main camera, loads the "Game" scene additively and hides the splash sprite.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {
    SpriteRenderer sprite;
	
	// Use this for initialization
	void Start () {
        sprite = GetComponent<SpriteRenderer>();
        // "firstrun" marks that defaults exist, so later launches keep the stored values.
        if (!PlayerPrefs.HasKey("firstrun")) {
            PlayerPrefs.SetInt("skin0", 0);
            PlayerPrefs.SetInt("v_over", 0);
            PlayerPrefs.SetInt("highScore", 0);
            PlayerPrefs.SetInt("firstrun", 3);
            PlayerPrefs.SetInt("muted", 0);
            PlayerPrefs.SetInt("bc", 0);
            PlayerPrefs.SetInt("coins", 0);
        }
        	ToMenu();
	}

    // Update is called once per frame
    void Update () {
        
    }


	public void ToMenu () {
        StartCoroutine(ToMenuIE( 3f));
	}

	IEnumerator ToMenuIE (float delay) {
        yield return new WaitForSeconds (delay);
		Destroy (Camera.main.gameObject);
        Application.LoadLevelAdditive("Game");
        sprite.enabled = false;
		
	}
}
