/*
 * Runs a horizontal skin picker. Start restores owned slots from PlayerPrefs, parents the owned or
 * locked object of each slot under allSkins, collects their Skin components and opens on the saved
 * main skin. While sliding is on, Update turns mouse drags into one slider value, lets it coast
 * after release, eases it back toward the main skin and places skin i at slider + 1.5·i. StartPick
 * and EndPick open and close the picker, and setMain changes the main skin. BuySkin picks a random
 * locked slot, saves it, tweens the slider there through iTween and swaps in the owned object in
 * finalBuySkin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CharacterSlider : MonoBehaviour {

    /// <summary>
    /// Carousel offset in world units: skin i sits at slider + 1.5·i, so a slider of -1.5·k centres
    /// skin k.
    /// </summary>
    float slider;
    bool mbd;

    private Vector2 fp;
    private Vector2 tp;
    private Vector2 pp;

    /// <summary>
    /// Scale factors for the per-frame drag delta, added to slider (tDelta) and kept as coasting
    /// velocity (delta2).
    /// </summary>
    public float tDelta = 0.83F;
    public float delta2 = 0.83F;
    private float velocity;
    private float time = 0;

    private bool inertia;

    public float SmoothTime = 0.2f;

    /// <summary>
    /// Most negative slider allowed, 1.5·(skins.Length − 1); with 6 skins it is -7.5.
    /// </summary>
    private float range;
    private int main;

    private bool sliding;
    private bool autoSliding;
    public GameObject[] inactiveSkins;
    public GameObject[] activeSkins;
    public GameObject allSkins;
    private Skin[] skins;
    private float sliderCorrector;

    private Transform TwitterLike;
    private Transform PublisherLike;
    private bool twitterLiked;
    private bool publisherLiked;

    Player player;
    int BuyableCount = 0;
    List<GameObject> forBuySkins = new List<GameObject>();
    Skin mainSkinOnEnter;
    Skin mainSkin;

    public GameObject Explode;
    public float AniFloat;


    public Animation animus;

    void Start () {

        player = FindObjectOfType<Player>();


        TwitterLike = GameObject.Find("TwitterLike").GetComponent<Transform>();
        PublisherLike = GameObject.Find("PublisherLike").GetComponent<Transform>();
        twitterLiked = PlayerPrefs.HasKey("liked1");
        publisherLiked = PlayerPrefs.HasKey("liked2");

        // activeSkins and inactiveSkins must line up by slot, because finalBuySkin swaps them by
        // the same index; a slot counts as owned when PlayerPrefs has the key skin+i.
        for (int i = 0; i < inactiveSkins.Length; i++)
        {
            if (PlayerPrefs.HasKey("skin" + i))
            {
                activeSkins[i].SetActive(true);
                activeSkins[i].transform.parent = allSkins.transform;
            } else
            {
                inactiveSkins[i].SetActive(true);
                inactiveSkins[i].transform.parent = allSkins.transform;
                forBuySkins.Add(inactiveSkins[i]);

                // Slots 2 and 4 are not counted, because BuySkinIE never picks them and goPlay
                // sends them to the like actions instead.
                if (i != 4 && i != 2)
                    BuyableCount++;

            }
        }


        // Skin index follows the order GetComponentsInChildren returns, and later code uses it as
        // the same slot index as the skin arrays.
        skins = GetComponentsInChildren<Skin>();

        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].setDad(this);
            skins[i].index = i;
        }


        // GetInt gives 0 when the key is missing, so a first run opens on skin 0; a saved 3 gives
        // slider -4.5.
        mainSkin = skins[PlayerPrefs.GetInt("mainSkin")];
        slider = -mainSkin.index * 1.5f;

        range = 1.5f * (skins.Length - 1);


        foreach (Skin sk in skins)
        {
            sk.transform.localPosition += new Vector3(0, 0, 1.75f);
            sk.gameObject.SetActive(false);
        }

        mainSkin.gameObject.SetActive(true);
        mainSkin.getUp();
    }

    void Update () {

        if (sliding)
        {
            if (mainSkin.forPlay)
            {
                mainSkin.SkinRotate(AniFloat);
            }


            // Easing runs only when not coasting and the button is up, and each frame closes 10%
            // of the gap: slider -2.0 with target -3.0 becomes -2.1.
            if (!inertia && !Input.GetMouseButton(0))
            {
                setSliderCorrector();
                slider = Mathf.Lerp(slider, sliderCorrector, 0.1f);
            }


         


            followLike();



            // Keeps slider within [-range, 0].
            if (slider > 0)
                slider = 0;

            if (slider < -range)
                slider = -range;


            // After release the slider coasts on the last drag velocity for up to SmoothTime.
            if (inertia && time <= SmoothTime)
            {
                slider += velocity;
                // Lerping by the growing time fraction makes the decay faster each frame until
                // time passes SmoothTime.
                velocity = Mathf.Lerp(velocity, 0, time);
                time += Time.smoothDeltaTime;
            }
            else
            {
                inertia = false;
                time = 0;
            }



            for (int i = 0; i < skins.Length; i++)
            {
                float sliderValue = slider + 1.5f * i;

                // A skin within half the 1.5 spacing of the centre gets getUp on every frame it
                // stays there.
                if (Mathf.Abs(sliderValue) < 0.75f)
                {
                    skins[i].getUp();
                }

                skins[i].setX(sliderValue); 
            }



            // Input is ignored while the tween from BuySkinIE drives the slider.
            if (!autoSliding)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    OnMouseDown();
                }

                if (Input.GetMouseButtonUp(0))
                {
                    OnMouseUp();
                }

                if (Input.GetMouseButton(0))
                {
                    OnMouseDrag();
                }
            }
        }

    }

    private void OnMouseDown()
    {
        // The added z of 20 projects the mouse onto a plane 20 units in front of the camera; with
        // a perspective camera, z 0 would return the camera position.
        tp = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 20));
        fp = tp;

        inertia = false;
    }

    private void setSliderCorrector()
    {
        sliderCorrector = -1.5f * mainSkin.index;
    }

    private void OnMouseDrag()
    {
        pp = tp;
        tp = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 20));
        // Dragging 0.5 world units right adds 0.5·0.83 = 0.415 to slider; the same frame delta,
        // scaled by delta2, becomes the coasting velocity.
        slider -= (pp.x - tp.x) * tDelta;


        velocity = (tp.x - pp.x) * delta2;
    }

    private void OnMouseUp()
    {
        // time is reset by the else branch in Update, so each coast starts from zero.
        inertia = true;
    }






    /// <summary>
    /// Shows all skins at 0.7 scale, moves the others back and the main one forward at full size;
    /// mainSkinOnEnter lets goPlay restore the choice.
    /// </summary>
    public void StartPick()
    {
        sliding = true;

        player.unSetSkin(); 

        foreach (Skin sk in skins)
        {
            if (sk != mainSkin)
                sk.transform.localPosition = new Vector3(0, -0.49f, -1.75f);
            sk.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

            sk.gameObject.SetActive(true);
            sk.startRot();
        }

        mainSkin.transform.localPosition = new Vector3(0, 0, -0.75f);
        mainSkin.transform.localScale = new Vector3(1f, 1f, 1f);

        mainSkinOnEnter = mainSkin;    
    }

    /// <summary>
    /// Hides every skin, parks both like labels at (100,100,100) and saves the main index as
    /// mainSkin; activeMainSkin shows the main skin again.
    /// </summary>
    public void EndPick()
    {
        sliding = false;

        foreach (Skin sk in skins)
        {
            sk.transform.localPosition += new Vector3(0, 0, 1.75f);
            sk.gameObject.SetActive(false);
        }

        mainSkin.transform.localPosition = new Vector3(0, -0.4f, 0);
        TwitterLike.position = new Vector3(100, 100, 100);
        PublisherLike.position = new Vector3(100, 100, 100);

        PlayerPrefs.SetInt("mainSkin", mainSkin.index);

        mainSkin.transform.localScale = new Vector3(1f, 1f, 1f);    
    }





    /// <summary>
    /// The outgoing main skin gets SkinStartLocalRotation only if forPlay, the same flag that gates
    /// its spin in Update; animus restarts on each call.
    /// </summary>
    public void setMain(Skin mainSkin)
    {
        if (this.mainSkin.forPlay)
        {
            this.mainSkin.SkinStartLocalRotation();
        }
        animus.Stop();
        this.mainSkin = mainSkin;
        animus.Play();
    }


    /// <summary>
    /// The labels track slots 2 and 4 unless liked1 or liked2 existed at Start; the flags are not
    /// read again.
    /// </summary>
    private void followLike()
    {
        if (!twitterLiked)
        {
            TwitterLike.position = skins[2].transform.position + new Vector3(0, -0.25f, -1);
        }

        if (!publisherLiked)
        {
            PublisherLike.position = skins[4].transform.position + new Vector3(0, -0.25f, -1);
        }
    }





    public void BuySkin()
    {
        player.unSetSkin();

        // The guard keeps the retry loop in BuySkinIE from running when no slot counts as buyable.
        if (BuyableCount > 0)
            StartCoroutine(BuySkinIE(0.6f));
    }

    private IEnumerator BuySkinIE(float delay)
    {
        yield return new WaitForSeconds(delay);


        autoSliding = true;

        bool allow = false;
        int index;

        // Retries random slots until one lacks forPlay and is neither 2 nor 4; it ends only if
        // such a slot exists.
        do
        {
            allow = true;
            index = Random.Range(0, skins.Length);
            if (skins[index].forPlay || index == 4 || index == 2)
            {
                allow = false;
            }
        }
        while (!allow);

        // Start checks only whether the key exists, so the value 0 is enough; the slot is saved
        // before the tween runs.
        PlayerPrefs.SetInt("skin" + index, 0);

        // iTween calls OnSliderMove and finalBuySkin by name, moving slider linearly to -1.5·index
        // over one second; index 3 ends at -4.5.
        iTween.ValueTo(this.gameObject, iTween.Hash("time", 1, "from", slider, "to", -index * 1.5f, "easetype", iTween.EaseType.linear, "onupdate", "OnSliderMove", "oncomplete", "finalBuySkin", "oncompleteparams", index));

    }

    void OnSliderMove(float value)
    {
        slider = value;
    }

    /// <summary>
    /// Shows the explosion for three seconds, lowers BuyableCount and replaces the skins entry with
    /// the owned object's Skin, which becomes main with dad, index and getUp set; clearing
    /// autoSliding returns input.
    /// </summary>
    public void finalBuySkin(int index)
    {
        StartCoroutine(ExplodeIE());
        BuyableCount--;

        inactiveSkins[index].SetActive(false);
        activeSkins[index].SetActive(true);


        skins[index] = activeSkins[index].GetComponent<Skin>();
        mainSkin = skins[index];

        skins[index].setDad(this);
        skins[index].getUp();
        skins[index].index = index;

        autoSliding = false;
    }

    bool gameLeft = false;
    /// <summary>
    /// Same swap as finalBuySkin but with no explosion and no BuyableCount change; gameLeft makes
    /// the next resume play the explosion once.
    /// </summary>
    public void finalBuySkin2(int index)
    {
        gameLeft = true;

        inactiveSkins[index].SetActive(false);
        activeSkins[index].SetActive(true);

        skins[index] = activeSkins[index].GetComponent<Skin>();
        mainSkin = skins[index];

        skins[index].setDad(this);
        skins[index].getUp();
        skins[index].index = index;

        autoSliding = false;
    }

    private IEnumerator ExplodeIE()
    {

        Explode.SetActive(true);
        yield return new WaitForSeconds(3f);
        Explode.SetActive(false);

    }




    public GameObject getMainSkin()
    {
        return mainSkin.gameObject;
    }

    public void inactiveMainSkin()
    {
        mainSkin.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the main skin at local z -1.75 and restarts its rotation.
    /// </summary>
    public void activeMainSkin()
    {
        mainSkin.gameObject.SetActive(true);
        mainSkin.startRot();
        mainSkin.transform.localPosition = new Vector3(0, 0, -1.75f);
        mainSkin.getUp();
    }

    /// <summary>
    /// If the main skin lacks forPlay, slot 4 or 2 triggers its like action and returns 1; any
    /// other slot goes back to mainSkinOnEnter with the slider re-centred and returns 0. A forPlay
    /// main skin returns 0 unchanged.
    /// </summary>
    public float goPlay()
    {
        if (!mainSkin.forPlay)
        {
            if (mainSkin.index == 4)
            {
                MenuManager.Instance.PublisherLike();
                sliding = false;
                return 1;
            } else
            {
                if (mainSkin.index == 2)
                {
                    MenuManager.Instance.TwitterLike();
                    sliding = false;
                    return 1;
                } else
                {
                    mainSkin = mainSkinOnEnter;

                    sliding = false;
                    slider = -mainSkin.index * 1.5f;

                    return 0;
                }
            }
        } else
        {
            return 0;
        }
    }


    public bool isAvailableNewSkin()
    {
        if (BuyableCount > 0)
            return true;
        return false;
    }



    private void OnApplicationPause(bool pause)
    {
        if (pause == true)
        {
            

        }  else
        {
            // Runs only on resume.
            if (gameLeft)
            {
                StartCoroutine(ExplodeIE());
                gameLeft = false;
            } 
        }
    }


}
