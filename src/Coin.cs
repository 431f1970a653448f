/*
 * Spins a coin each frame and collects it on its first trigger contact with a layer-15 collider:
 * MenuManager is told, a sound plays, a coineffect copy spawns at the coin, the mesh hides and the
 * parent object is destroyed 0.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Coin : MonoBehaviour {

    public Vector3 rotate;
    public Object coineffect;
    AudioSource Audio;
    public bool ForPlay = true;
    bool done;
    Rigidbody rb;

    // Use this for initialization
    void Start () {

        Audio = GetComponent<AudioSource>();


        // Gameplay coins get a gravity-free Rigidbody, layer 16 and a solid mesh collider.
        if (ForPlay)
        {
            rb = gameObject.AddComponent<Rigidbody>();
            rb.useGravity = false;
            gameObject.layer = 16;
            GetComponent<MeshCollider>().isTrigger = false;
        }
           

    }
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(rotate * Time.deltaTime);
	}

    void Collect()
    {
        MenuManager.Instance.GotCoin();
        Audio.Play();
        GameObject coin = (GameObject)Instantiate(coineffect);
        coin.transform.position = transform.position;
        GetComponentInChildren<MeshRenderer>().enabled = false;
        StartCoroutine(destroyIE(0.5f));
    }

    IEnumerator destroyIE(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(transform.parent.gameObject);
    }



    void OnTriggerEnter(Collider col)
    {
        // done stops a second collection during the 0.5 s before destruction.
        if (!done && col.gameObject.layer == 15)
        {
            done = true;
            Collect();
        }
    }
}
