/*
 * Runs an endless descending run: it spawns road prefabs below the camera, tracks score, recolours
 * shared materials and restarts or ends a round. Start begins a self-restarting coroutine that
 * calls _Update about every 0.01 s of scaled time. _Update calls CreateRoad whenever the camera
 * drops below lastRoad + roadCamDistance. CreateRoad chooses a pool by how many roads exist, and
 * InstaRoad places the prefab 5.63 units lower. Scores arrive in two steps: addPreScore queues a
 * value and addScore applies the oldest one, every third applied score triggering ChangeColor.
 * gameOver and StartGame bracket a round: gameOver freezes it once per round, and StartGame clears
 * every spawned object and resets the counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Single active instance; Awake sets it, and SetNull clears it so a later GameManager can take
    /// over.
    /// </summary>
    private static GameManager instance;

    /// <summary>
    /// Look-ahead distance: a new road is created once the camera's y falls below lastRoad plus
    /// this value.
    /// </summary>
    public float roadCamDistance;
    /// <summary>
    /// World y of the most recently placed road. The default equals firstRoad minus one road step:
    /// -0.26 - 5.63 = -5.89.
    /// </summary>
    public float lastRoad = -5.89f;
    private int roadFixer = 1;
    public UnityEngine.Object[] Roads;

    private Player player;
    public GameObject kamera;

    public GameObject roadsDad;
    /// <summary>
    /// Holds every spawned road and its score quad, in pairs and in spawn order, so the oldest
    /// entries sit at the front.
    /// </summary>
    private List<GameObject> roads = new List<GameObject>();

    /// <summary>
    /// While true, _Update turns roadsDad a further 0.6 degrees about y on each tick; gameOver sets
    /// it and StartGame or StopRoadsSpin clear it.
    /// </summary>
    private bool roadsSpinning;

    public Transform tubes;

    private Color roadsColor;

	public static GameManager Instance {
		get {
			return instance;
		}
	}


	void Awake ()
	{
		// A second GameManager destroys its own object and returns, so the first one stays the
		// instance.
		if (instance != null && instance != this) {
			Destroy (gameObject);
			return;
		}
		instance = this;

	}
	
	public static void SetNull(){
		instance = null;
    }

    /// <summary>
    /// Order matters here: SetupStage3Weights must total the weights before any stage 3 road is
    /// drawn, and the player must be found before the update loop reads its position.
    /// </summary>
    private void Start()
    {
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;

        mainCam = Camera.main;
        setMenuColor();
        CSlider = FindObjectOfType<CharacterSlider>();

        player = FindObjectOfType<Player>();

        SetupStage3Weights();
        // With RoadTest set, neither the first generation nor road creation in _Update runs.
        if (!RoadTest)
            StartCoroutine(FirstGenIE());
        StartCoroutine(UpdateIE(0.1f));
    }

    /// <summary>
    /// Waits 0.1 s, then moves lastRoad up to firstRoad and rolls the stage 2 extras for the first
    /// round.
    /// </summary>
    IEnumerator FirstGenIE()
    {
        yield return new WaitForSeconds(0.1f);
        lastRoad = firstRoad;
        Stage2ReqGen();
    }


    void Update()
    {
    }

    /// <summary>
    /// Runs from UpdateIE instead of Update, so its rate depends on the WaitForSeconds delay and
    /// not on the frame rate. At most one road is created per call.
    /// </summary>
    void _Update()
    {
        // Only the tubes' y follows the player; x and z stay as they are.
        tubes.position = new Vector3(tubes.position.x, player.transform.position.y, tubes.position.z);

        if (roadsSpinning)
        {
            roadsDad.transform.eulerAngles += new Vector3(0f, 0.6f, 0f);
        }

        // Each road lowers lastRoad by 5.63, so the threshold moves down with it. With
        // roadCamDistance 10 and lastRoad -0.26, a road is made once the camera is below 9.74, and
        // the next one once it is below 4.11.
        if (kamera.transform.position.y < lastRoad + roadCamDistance && !RoadTest)
        {
            CreateRoad();
        }
    }

    /// <summary>
    /// Rerolls until the index differs from colorNow, so two palettes in a row are never the same.
    /// Index 3 gets a black trail tint and every other index a white one, both at alpha 0.1451.
    /// </summary>
    void RandomColor()
    {
        var rColor = colorNow;
        while (rColor == colorNow)
        {
            rColor = UnityEngine.Random.Range(0, playerMats.Length);
        }
        colorNow = rColor;
        if(colorNow == 3)
        {
            TrailMat.SetColor("_TintColor", new Color(0, 0, 0, 0.1451f));
        }
        else
        {
            TrailMat.SetColor("_TintColor", new Color(1, 1, 1, 0.1451f));
        }
    }

    /// <summary>
    /// Tweens each shader property of the five working materials over 2 seconds toward the same
    /// property on the palette materials at index colorNow. The per-palette arrays must all have an
    /// entry at that index.
    /// </summary>
    void ChangeColor()
    {
        RandomColor();
        float speed = 2f;

        PlayerMat.DOColor(playerMats[colorNow].GetColor("_TopColor"), "_TopColor",speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_BottomColor"), "_BottomColor",speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_FrontTopColor"), "_FrontTopColor",speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_FrontBottomColor"), "_FrontBottomColor",speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_BackTopColor"), "_BackTopColor",speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_BackBottomColor"), "_BackBottomColor",speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_RightTopColor"), "_RightTopColor",speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_RightBottomColor"), "_RightBottomColor",speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_LeftTopColor"), "_LeftTopColor",speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_LeftBottomColor"), "_LeftBottomColor",speed);

        HelixMat.DOColor(helixMats[colorNow].GetColor("_TopColor"), "_TopColor",speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_BottomColor"), "_BottomColor",speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_FrontTopColor"), "_FrontTopColor",speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_FrontBottomColor"), "_FrontBottomColor",speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_BackTopColor"), "_BackTopColor",speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_BackBottomColor"), "_BackBottomColor",speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_RightTopColor"), "_RightTopColor",speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_RightBottomColor"), "_RightBottomColor",speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_LeftTopColor"), "_LeftTopColor",speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_LeftBottomColor"), "_LeftBottomColor",speed);

        CapMat.DOColor(capMats[colorNow].GetColor("_TopColor"), "_TopColor",speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_BottomColor"), "_BottomColor",speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_FrontTopColor"), "_FrontTopColor",speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_FrontBottomColor"), "_FrontBottomColor",speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_BackTopColor"), "_BackTopColor",speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_BackBottomColor"), "_BackBottomColor",speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_RightTopColor"), "_RightTopColor",speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_RightBottomColor"), "_RightBottomColor",speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_LeftTopColor"), "_LeftTopColor",speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_LeftBottomColor"), "_LeftBottomColor",speed);

        InverseMat.DOColor(inverseMats[colorNow].GetColor("_TopColor"), "_TopColor",speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_BottomColor"), "_BottomColor",speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_FrontTopColor"), "_FrontTopColor",speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_FrontBottomColor"), "_FrontBottomColor",speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_BackTopColor"), "_BackTopColor",speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_BackBottomColor"), "_BackBottomColor",speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_RightTopColor"), "_RightTopColor",speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_RightBottomColor"), "_RightBottomColor",speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_LeftTopColor"), "_LeftTopColor",speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_LeftBottomColor"), "_LeftBottomColor",speed);

        BackMat.DOColor(backMats[colorNow].GetColor("_Color1"), "_Color1",speed);
        BackMat.DOColor(backMats[colorNow].GetColor("_Color2"), "_Color2",speed);
        // The background material also tweens its float and vector properties, not only its
        // colours.
        BackMat.DOFloat(backMats[colorNow].GetFloat("_Exponent"), "_Exponent",speed);
        BackMat.DOVector(backMats[colorNow].GetVector("_Direction"), "_Direction",speed);
        BackMat.DOFloat(backMats[colorNow].GetFloat("_Intensity"), "_Intensity",speed);
    }

    void ColorUpdate(int c)
    {
    }

    void HelixColorUpdate(Color a)
    {
        HelixMat.color = a;
    }
    void PlayerColorUpdate(Color a)
    {
        PlayerMat.color = a;
    }
    void CapColorUpdate(Color a)
    {
        CapMat.color = a;
    }
    void UpGradColorUpdate(Color a)
    {
        // Alpha is forced to 1 whatever alpha the incoming colour carries.
        UpGrad.color = new Color(a.r, a.g, a.b, 1);

    }
    void DownGradColorUpdate(Color a)
    {
        DownGrad.color = new Color(a.r, a.g, a.b, 1);
        // The second lower sprite keeps a fixed alpha of 0.49, so it stays half transparent over
        // the first.
        DownGrad2.color = new Color(a.r, a.g, a.b, 0.49f);

    }
    void CameraColorUpdate(Color a)
    {
        mainCam.backgroundColor = a;
    }
    void InverseColorUpdate(Color a)
    {
        InverseMat.color = a;
    }

    /// <summary>
    /// Each call waits, runs one _Update and then starts a new coroutine with a 0.01 s delay, so
    /// only the first tick waits 0.1 s. WaitForSeconds uses scaled time, so the loop speeds up or
    /// slows down with Time.timeScale.
    /// </summary>
    IEnumerator UpdateIE(float delay)
    {
        yield return new WaitForSeconds(delay);
        _Update();
        StartCoroutine(UpdateIE(0.01f));
    }

    private void activePlayer(bool active)
    {
        // Always passes true, whatever value active holds.
        player.setActive(true);
        kamera.GetComponent<CameraZoomer>().restartCam();
        followCam(true);
    }

    public UnityEngine.Object explosion;

    private float HelixHue;
    private float CapHue;
    private float PlayerHue;

    /// <summary>
    /// The playerDead guard makes repeat calls within a round do nothing until StartGame clears it.
    /// </summary>
    public void gameOver()
    {
        if (!playerDead)
        {
            playerDead = true;
            DestroyTrail();
            GameObject o = (GameObject)(Instantiate(explosion));
            o.transform.position = player.transform.position;
            // Counts finished rounds in PlayerPrefs; a missing key reads as 0, so the first death
            // stores 1. StartGame reads this count to choose a tutorial.
            int overCount = PlayerPrefs.GetInt("v_over");
            PlayerPrefs.SetInt("v_over", overCount + 1);
            Time.timeScale = 1f;
            MenuManager.Instance.gameOver();
            kamera.GetComponent<CameraZoomer>().setFollow(false);
            // The spinning and the end of colour changes mark the round as over; colorChangeCount
            // restarts at 0 so the next round's first colour change again needs three scores.
            roadsSpinning = true;
            colorChanging = false;
            colorChangeCount = 0;
        }
    }

    public void DestroyTrail()
    {
        StartCoroutine(DestroyTrailIE());
    }

    /// <summary>
    /// The 0.4 s delay keeps the trail visible briefly after the explosion before it is destroyed.
    /// </summary>
    IEnumerator DestroyTrailIE()
    {
        yield return new WaitForSeconds(0.4f);
        Destroy(Trail);
    }

    public void followCam(bool follow)
    {
        kamera.GetComponent<CameraZoomer>().setFollow(follow);
    }

    /// <summary>
    /// Chooses the start screen from the finished-round count: 0, 1 and 2 show the first, second
    /// and third tutorial and hide MainStart, and 3 or more shows MainStart. A negative count
    /// leaves all three tutorials hidden and MainStart as it was.
    /// </summary>
    public void StartGame()
    {
        Tutorial1.SetActive(false);
        Tutorial2.SetActive(false);
        Tutorial3.SetActive(false);
        int over = PlayerPrefs.GetInt("v_over");
        if (over > 2)
        {
            MainStart.SetActive(true);
        }
        else if (over == 2)
        {
            Tutorial3.SetActive(true);
            MainStart.SetActive(false);
        }
        else if (over == 1)
        {
            Tutorial2.SetActive(true);
            MainStart.SetActive(false);
        }
        else if (over == 0)
        {
            Tutorial1.SetActive(true);
            MainStart.SetActive(false);
        }

        // Resetting lastRoad to firstRoad makes _Update rebuild the roads from the top on its next
        // ticks.
        lastRoad = firstRoad;
        Trail = (GameObject)Instantiate(TrailCopy);
        activePlayer(true);
        GameObject character = CSlider.getMainSkin();
        character.GetComponentInChildren<Skin>().SkinStartLocalRotation();
        player.setSkin(character);
        player.GetToStartPos();

        // Destroys every spawned road and quad before the list is cleared, so nothing from the
        // last round stays behind.
        foreach (GameObject r in roads)
        {
            Destroy(r);
        }
        roadsDad.transform.eulerAngles = Vector3.zero;
        roadsSpinning = false;
        roads.Clear();

        // roadsCount back at 0 puts CreateRoad in stage 1 again, and the stage 2 extras are rolled
        // anew for this round.
        roadsCount = 0;
        Stage2ReqGen();
        bestReached = false;
        colorChanging = true;

        MenuManager.Instance.UpdateScore(0);
        score = 0;
        QuadNum = 0;
        playerDead = false;
        // Emptying the pending scores keeps values from the last round out of addScore and out of
        // the best-score check in InstaRoad.
        preScores.Clear();
    }

    /// <summary>
    /// The stage depends only on roadsCount, with stage1Count 4 and stage2Count 10: counts 0 to 3
    /// give stage 1, 4 to 14 give stage 2 and 15 onward give stage 3.
    /// </summary>
    void CreateRoad()
    {
        int stage = 0;
        if (roadsCount < stage1Count)
            stage = 1;
        else if (roadsCount > stage1Count + stage2Count)
            stage = 3;
        else
            stage = 2;

        switch (stage)
        {
            case 1:
                Stage1Random();
                InstaRoad(stage1Roads[stage1Random]);
                break;
            case 2:
                // In stage 2 a result of 1 from RandomManager.Stage3Random takes a stage 2 road
                // and any other result takes a stage 3 road. Stage 3 below uses the opposite
                // mapping.
                if (RandomManager.Stage3Random() == 1)
                {
                    Stage2Random();
                    InstaRoad(stage2Roads[stage2Random]);
                }
                else
                {
                    Stage3Random();
                    InstaRoad(stage3Roads[stage3Random]);
                }
                break;
            case 3:
                if (RandomManager.Stage3Random() == 1)
                {
                    Stage3Random();
                    InstaRoad(stage3Roads[stage3Random]);
                }
                else
                {
                    Stage2Random();
                    InstaRoad(stage2Roads[stage2Random]);
                }
                break;
        }

        roadsCount++;
    }

    /// <summary>
    /// Each call adds two entries to roads, the road and then its quad, which addScore relies on
    /// when it trims the list in blocks of ten.
    /// </summary>
    void InstaRoad(UnityEngine.Object road)
    {
        // Every road sits 5.63 units below the previous one. Starting from firstRoad -0.26, the
        // first road lands at -5.89 and the second at -11.52.
        lastRoad += -5.63f;
        // Recorded so the next Stage*Random call rerolls if it draws this same prefab.
        LastGenRoad = road;
        GameObject road1 = (GameObject)Instantiate(road);
        roads.Add(road1);
        // The road is parented to roadsDad so it turns with it while the roads spin; the position
        // set next is in world space.
        road1.transform.parent = roadsDad.transform;
        road1.transform.position = new Vector3(0f, lastRoad, 0);

        // After a coin, coinGen stays false for 3 s while score is under 30 and for 2 s after
        // that, so roads made in that time get no coin.
        if (coinGen)
        {
            road1.GetComponent<Road>().MakeCoin();
            if (score < 30)
            {
                StartCoroutine(coinGenIE(3f));
            }
            else
            {
                StartCoroutine(coinGenIE(2f));
            }
        }

        GameObject quad1 = (GameObject)Instantiate(quad);
        // The quad sits 0.27 above its road, and its name gets the road's y appended.
        quad1.transform.position = new Vector3(0f, lastRoad + 0.27f, 0);
        quad1.transform.parent = roadsDad.transform;
        roads.Add(quad1);
        quad1.name += lastRoad;
        QuadNum++;
        // The first quad is skipped. From the second on, preScores[0] must exist, and the first
        // quad whose projected total beats the stored high score is marked once per round.
        if (QuadNum != 1)
        {
            if (!bestReached)
            {
                if (score + preScores[0] > MenuManager.Instance.highScore)
                {
                    quad1.GetComponentInChildren<ScoreColor>().Best();
                    bestReached = true;
                }
            }
        }
        road1.SetActive(true);
        // Alternates between 0 and 1 on each road.
        if (roadFixer == 1)
        {
            roadFixer = 0;
        }
        else
        {
            roadFixer = 1;
        }

    }

    /// <summary>
    /// Rolls up to five road counts in stage 2's range; duplicates are dropped, so the list can
    /// hold fewer than five. Then it fills five slots: one phantome, two different shooters, one
    /// springer and one autospringer.
    /// </summary>
    void Stage2ReqGen()
    {
        stage2ReqNum = new List<int>();
        stage2ReqObjects = new UnityEngine.Object[5];
        stage2ReqCount = 0;
        for (int i = 0; i < 5; i++)
        {
            int a = stage1Count + RandomManager.RRandom(stage2Count);
            if (!stage2ReqNum.Contains(a))
            {
                stage2ReqNum.Add(a);
            }
        }
        stage2ReqObjects[0] = phantomes[RandomManager.RRandom(phantomes.Length)];
        int shooter1 = RandomManager.RRandom(shooters.Length);
        stage2ReqObjects[1] = shooters[shooter1];
        int shooter2 = shooter1;
        // This loop ends only if shooters has at least two entries.
        do
        {
            shooter2 = RandomManager.RRandom(shooters.Length);
        } while (shooter2 == shooter1);
        stage2ReqObjects[2] = shooters[shooter2];
        stage2ReqObjects[3] = springers[RandomManager.RRandom(springers.Length)];
        stage2ReqObjects[4] = autospringers[RandomManager.RRandom(autospringers.Length)];
    }

    /// <summary>
    /// Rerolls until the prefab differs from LastGenRoad, so the pool needs at least one other
    /// prefab for the loop to end. The two methods below follow the same rule.
    /// </summary>
    void Stage1Random()
    {
        int a;
        do
        {
            a = RandomManager.RRandom(stage1Roads.Length);
        } while (stage1Roads[a] == LastGenRoad);
        stage1Random = a;
    }

    void Stage2Random()
    {
        int a;
        do
        {
            a = RandomManager.RRandom(stage2Roads.Length);
        } while (stage2Roads[a] == LastGenRoad);
        Debug.LogWarning(a);

        stage2Random = a;
    }

    /// <summary>
    /// Draws by weight instead of evenly, then applies the same no-repeat reroll against
    /// LastGenRoad.
    /// </summary>
    void Stage3Random()
    {
        int a;
        do
        {
            a = Stage3WeightRandom();
        } while (stage3Roads[a] == LastGenRoad);
        stage3Random = a;

    }

    public float[] stage3Weights;
    float stage3WeightSum;
    /// <summary>
    /// Runs once, from Start. The total stays valid afterwards because Stage3WeightRandom keeps the
    /// sum of the weights unchanged.
    /// </summary>
    void SetupStage3Weights()
    {
        for (int i = 0; i < stage3Weights.Length; i++)
        {
            stage3WeightSum += stage3Weights[i];
        }
    }


    int Stage3WeightRandom()
    {

        // Picks the first index whose running total reaches f. Example with weights [2,1,1] and f
        // = 1.5: the running total is 2 at index 0, so index 0 is chosen. If rounding leaves every
        // running total below f, the index stays 0.
        float f = UnityEngine.Random.Range(0, stage3WeightSum);
        float prg = 0;
        int weightIndex = 0;
        for (int i = 0; i < stage3Weights.Length; i++)
        {
            prg += stage3Weights[i];
            if (f <= prg)
            {
                weightIndex = i;
                break;
            }
        }
        // Moves the chosen weight evenly onto all entries, the chosen one included, so the sum is
        // kept. In the example b = 2/3 and the weights become [0.67,1.67,1.67], still summing to
        // 4, which makes the last road less likely next time.
        float b = stage3Weights[weightIndex] / stage3Weights.Length;
        stage3Weights[weightIndex] = 0;
        for (int i = 0; i < stage3Weights.Length; i++)
        {
            stage3Weights[i] += b;
        }
        Debug.LogError(weightIndex);
        return weightIndex;
    }

    public void StopRoadsSpin()
    {
        roadsSpinning = false;
        roadsDad.transform.eulerAngles = Vector3.zero;
    }

    public void unSetSkin()
    {
        player.unSetSkin();
    }

    /// <summary>
    /// Pending scores form a queue: addScore always consumes index 0, the oldest value.
    /// </summary>
    public void addPreScore(int score)
    {
        preScores.Add(score);
    }

    /// <summary>
    /// Applies the oldest pending score; it needs a non-empty preScores. Every third call triggers
    /// ChangeColor.
    /// </summary>
    public void addScore()
    {
        score += preScores[0];
        MenuManager.Instance.UpdateScore(score);
        prevPreScore = preScores[0];
        preScores.RemoveAt(0);
        colorChangeCount++;
        if (colorChangeCount == 3)
        {
            ChangeColor();
            colorChangeCount = 0;
        }
        // Plays the four score clips in turn, so scoreClips needs at least four entries.
        sound.clip = scoreClips[scoreSoundCount];
        sound.Play();
        scoreSoundCount++;
        if (scoreSoundCount == 4)
        {
            scoreSoundCount = 0;
        }
        // Once more than 20 entries exist, the ten oldest are destroyed, which is five road and
        // quad pairs since entries are added in pairs.
        if (roads.Count > 20)
        {
            for (int i = 0; i < 10; i++)
            {
                Destroy(roads[i]);
            }
            roads.RemoveRange(0, 10);
        }
    }

    public int colorNum;

    bool bestReached;

    public int prevPreScore;

    public AudioClip[] scoreClips;

    public AudioSource sound;

    UnityEngine.Object LastGenRoad;

    public GameObject Tutorial1;

    public GameObject Tutorial2;

    public GameObject Tutorial3;

    public GameObject MainStart;
    bool playerDead;

    GameObject Trail;
    public UnityEngine.Object TrailCopy;
    public Material TrailMat;

    /// <summary>
    /// Holds coinGen false for the delay, which blocks coins on roads made in that time.
    /// </summary>
    IEnumerator coinGenIE(float delay)
    {
        coinGen = false;
        yield return new WaitForSeconds(delay);
        coinGen = true;
    }

    public Material[] playerMats;

    public Material[] helixMats;
    public Material[] backMats;
    public Material[] capMats;
    public Material[] inverseMats;

    /// <summary>
    /// Tweens the same properties as ChangeColor, but always toward palette 4. Because RandomColor
    /// rerolls away from colorNow, the first colour change of a round never picks palette 4.
    /// </summary>
    public void setMenuColor()
    {

        colorNow = 4;
        float speed = 2;


        PlayerMat.DOColor(playerMats[colorNow].GetColor("_TopColor"), "_TopColor", speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_BottomColor"), "_BottomColor", speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_FrontTopColor"), "_FrontTopColor", speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_FrontBottomColor"), "_FrontBottomColor", speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_BackTopColor"), "_BackTopColor", speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_BackBottomColor"), "_BackBottomColor", speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_RightTopColor"), "_RightTopColor", speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_RightBottomColor"), "_RightBottomColor", speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_LeftTopColor"), "_LeftTopColor", speed);
        PlayerMat.DOColor(playerMats[colorNow].GetColor("_LeftBottomColor"), "_LeftBottomColor", speed);

        HelixMat.DOColor(helixMats[colorNow].GetColor("_TopColor"), "_TopColor", speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_BottomColor"), "_BottomColor", speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_FrontTopColor"), "_FrontTopColor", speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_FrontBottomColor"), "_FrontBottomColor", speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_BackTopColor"), "_BackTopColor", speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_BackBottomColor"), "_BackBottomColor", speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_RightTopColor"), "_RightTopColor", speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_RightBottomColor"), "_RightBottomColor", speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_LeftTopColor"), "_LeftTopColor", speed);
        HelixMat.DOColor(helixMats[colorNow].GetColor("_LeftBottomColor"), "_LeftBottomColor", speed);

        CapMat.DOColor(capMats[colorNow].GetColor("_TopColor"), "_TopColor", speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_BottomColor"), "_BottomColor", speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_FrontTopColor"), "_FrontTopColor", speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_FrontBottomColor"), "_FrontBottomColor", speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_BackTopColor"), "_BackTopColor", speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_BackBottomColor"), "_BackBottomColor", speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_RightTopColor"), "_RightTopColor", speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_RightBottomColor"), "_RightBottomColor", speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_LeftTopColor"), "_LeftTopColor", speed);
        CapMat.DOColor(capMats[colorNow].GetColor("_LeftBottomColor"), "_LeftBottomColor", speed);

        InverseMat.DOColor(inverseMats[colorNow].GetColor("_TopColor"), "_TopColor", speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_BottomColor"), "_BottomColor", speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_FrontTopColor"), "_FrontTopColor", speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_FrontBottomColor"), "_FrontBottomColor", speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_BackTopColor"), "_BackTopColor", speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_BackBottomColor"), "_BackBottomColor", speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_RightTopColor"), "_RightTopColor", speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_RightBottomColor"), "_RightBottomColor", speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_LeftTopColor"), "_LeftTopColor", speed);
        InverseMat.DOColor(inverseMats[colorNow].GetColor("_LeftBottomColor"), "_LeftBottomColor", speed);

        BackMat.DOColor(backMats[colorNow].GetColor("_Color1"), "_Color1", speed);
        BackMat.DOColor(backMats[colorNow].GetColor("_Color2"), "_Color2", speed);
        BackMat.DOFloat(backMats[colorNow].GetFloat("_Exponent"), "_Exponent", speed);
        BackMat.DOVector(backMats[colorNow].GetVector("_Direction"), "_Direction", speed);
        BackMat.DOFloat(backMats[colorNow].GetFloat("_Intensity"), "_Intensity", speed);
    }


    public Material HelixMat;
    public Material CapMat;
    public Material PlayerMat;
    public Material InverseMat;
    public Material BackMat;

    public Color[] playerColors = new Color[13];
    public Color[] capColors = new Color[13];
    public Color[] helixColors = new Color[13];
    public Color[] upGradColors = new Color[13];
    public Color[] downGradColors = new Color[13];
    public Color[] cameraColors = new Color[13];
    public Color[] inverseColors = new Color[13];

    public SpriteRenderer UpGrad;
    public SpriteRenderer DownGrad;
    public SpriteRenderer DownGrad2;
    Camera mainCam;

    bool colorChanging;

    public int getScore()
    {
        return score;
    }

    CharacterSlider CSlider;

    private int score;

    int colorChangeCount;

    bool coinGen = true;

    int scoreSoundCount = 0;

    private int colorsCount = 7;

    private int stage1Count = 4;
    private int stage2Count = 10;

    private int stage1Random = -1;
    private int stage2Random = -1;
    private int stage3Random = -1;

    int stage2ReqCount = 0;


    public UnityEngine.Object[] stage1Roads;
    public UnityEngine.Object[] stage2Roads;
    public UnityEngine.Object[] stage3Roads;

    public UnityEngine.Object[] phantomes;
    public UnityEngine.Object[] autospringers;
    public UnityEngine.Object[] springers;
    public UnityEngine.Object[] shooters;

    List<int> stage2ReqNum;
    UnityEngine.Object[] stage2ReqObjects;


    int _colorsCount;

    int colorNow;

    int roadsCount;


    public bool RoadTest;
    List<int> preScores = new List<int>();
    public UnityEngine.Object quad;

    private int QuadNum;

    /// <summary>
    /// Start height for road placement; StartGame and FirstGenIE copy it into lastRoad before any
    /// roads are made.
    /// </summary>
    private static float firstRoad = -0.26f;

}
