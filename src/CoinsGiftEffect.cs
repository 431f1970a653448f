/*
 * Makes coinCount copies of the Coin prefab as children and moves copy i to particle i each frame,
 * so the coins ride this particle system. Each enable fades the flashlight sprite's alpha from 1
 * to 0 over one second through iTween, then hides the object one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class CoinsGiftEffect : MonoBehaviour {

    ParticleSystem ps;
    ParticleSystem.Particle[] particles;

    public GameObject Coin;

    Transform[] coins;
    public int coinCount = 15;

    public SpriteRenderer flashlight;
    Color flashColor;

	// Use this for initialization
	void Start () {

        // Cached so that ColorUpdate changes only alpha.
        flashColor = flashlight.color;

        ps = GetComponent<ParticleSystem>();


        coins = new Transform[coinCount];
        particles = new ParticleSystem.Particle[coinCount];

        for (int i = 0; i < coinCount; i++)
        {
            coins[i] = Instantiate(Coin).GetComponent<Transform>();
            coins[i].transform.parent = this.transform;
            coins[i].gameObject.SetActive(true);
        }

        
	}

    private void Update()
    {
        ps.GetParticles(particles);
        
        for (int i = 0; i < coinCount; i++) {
            coins[i].localPosition = particles[i].position;
        }
    }

    private void OnEnable()
    {
        // iTween finds ColorUpdate and oncomplete by name.
        iTween.ValueTo(gameObject, iTween.Hash("time", 1, "easetype", iTween.EaseType.linear, "from", 1, "to", 0, "onupdate", "ColorUpdate", "oncomplete", "oncomplete"));

    }

    void oncomplete()
    {
        StartCoroutine(oncompleteIE());
    }

    IEnumerator oncompleteIE()
    {
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }

    void ColorUpdate(float a)
    {
        flashlight.color = new Color(flashColor.r, flashColor.g, flashColor.b, a);
    }


}
