/*
 * Drives a score marker. The first time Player enters its trigger, it shows the current score,
 * floats and fades a "+prevPreScore" label, scales up the score object and uses iTween to fade its
 * color in. FixedUpdate then keeps both texts tinted with mat2's _BackTopColor. If Best was called
 * earlier, entering also opens a flag and shows celebration objects, and a loop keeps tinting the
 * flag's material. A polling coroutine destroys the marker once it is more than 10 units above the
 * camera.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ScoreColor : MonoBehaviour {

    public Material mat1;
    public Material mat2;
    public Material mat3;
    public Material mat4;
    Material mat_plusScore;

    float a = 0.1f;
    Color clr;
    Color clr2;

    float deadDistance = 10f;
    Transform kam;

    public GameObject scoreObj;
    public TextMesh text;
    public TextMesh plusScore;
    public MeshRenderer mr ;
    bool updateColor;
    bool done;

    public GameObject Flag;
    public Transform Flajok;
    bool BestScored;
    bool FlagOpening;

    Material f1;
    Material f2;
    Material f3;
    Material f4;
    Material f5;

    public MeshRenderer mr1;
    public MeshRenderer mr2;
    public MeshRenderer mr3;
    public MeshRenderer mr4;
    public MeshRenderer mr5;
    public MeshRenderer mr_plusScore;

    public Animation FlagAnim;
    public GameObject Hurray;
    public GameObject BestText;

    public MeshRenderer BestRend;
    Material BestMat;

    float maxOpa = 1f;
    float fopa;
    public AudioSource audio1;

	// Use this for initialization
	void Start () {
        clr = new Color(0, 0, 0, 0);
        clr2 = new Color(0, 0, 0, 1);
        kam = Camera.main.gameObject.transform;

        // Renderer.material gives a per-renderer instance, so the color changes below do not touch
        // the shared asset.
        mat1 = mr.material;

        mat_plusScore = mr_plusScore.material;

        StartCoroutine(DeadlyCheckIE());
	}
	
	void FixedUpdate () {
        if (updateColor) {
            // Color addition also sums alpha, so clr's alpha, which colorUpdate moves from 0 to 1,
            // fades the score text in.
            mat1.color = mat2.GetColor("_BackTopColor") + clr;
            // Keeps the label's current alpha, which DOFade drives, while its hue follows the
            // background color.
            mat_plusScore.color = mat2.GetColor("_BackTopColor") + new Color(0f , 0f ,0f , mat_plusScore.color.a);
        }
    }

    IEnumerator DeadlyCheckIE () {
        yield return new WaitForSeconds(.2f);
        // Checks again every 0.2 s by starting a new coroutine, until the marker is more than
        // deadDistance above the camera.
        if (transform.position.y - deadDistance > kam.position.y)
        { Destroy(this.gameObject); }
        else {
            StartCoroutine(DeadlyCheckIE());
        }
    }

    void colorUpdate (float _a) {
        clr = new Color(0 , 0 , 0 , _a);
    }

    void OnTriggerEnter(Collider col) {
        // done makes the score show only once per marker.
        if (!done && col.name == "Player") {
            done = true;
            StartCoroutine (ShowScoreIE());

            if (BestScored) {
                OpenFlag();
            }
        }
    }

    IEnumerator ShowScoreIE() {
        yield return new WaitForSeconds(.1f);
        
        updateColor = true;

        int score = GameManager.Instance.getScore();

        text.text = score.ToString();

        plusScore.gameObject.SetActive(true);
        // More digits move the label left; from 1000 up, it keeps its last position.
        if (score < 10) {
            plusScore.transform.localPosition = new Vector3(4.38f , -0.12f , 0f);
        }
        else if (score < 100) {
            plusScore.transform.localPosition = new Vector3(2.9f, -0.12f, 0f);
        }
        else if (score < 1000) {
            plusScore.transform.localPosition = new Vector3(1.73f, -0.12f, 0f);
        }
        plusScore.text = "+" + GameManager.Instance.prevPreScore;
        mat_plusScore.color = mat2.GetColor("_BackTopColor") + clr2;
        // Rises to local y 2 over 1 s after 0.3 s, and fades to 0 over 1 s after 0.4 s.
        plusScore.transform.DOLocalMoveY(2 , 1).SetDelay(.3f);
        mat_plusScore.DOFade(0, 1).SetDelay(.4f);

        iTween.ScaleTo(scoreObj, iTween.Hash("time", 0.5f, "easetype", iTween.EaseType.easeOutBack , "x" , 2 , "y" , 2));
        iTween.ValueTo(this.gameObject, iTween.Hash("time", 0.5f, "easetype", iTween.EaseType.linear, "from", 0, "to", 1, "onupdate", "colorUpdate"));
    }

    /// <summary>
    /// Must run before Player reaches the trigger, or the flag won't open.
    /// </summary>
    public void Best () {
        BestScored = true;
        Flag.SetActive(true);

        BestMat = BestRend.material;
    }

    void OpenFlag() {
        // Drives fopa from 0.53 to 1 over 0.5 s through OpaUpdate.
        iTween.ValueTo(gameObject, iTween.Hash("time", 0.5f, "easetype", iTween.EaseType.linear, "from", 0.53, "to", 1, "onupdate", "OpaUpdate" , "oncomplete" , "FlagOpened"));
        FlagAnim.Play();
        StartCoroutine(HurrayIE());

        FlagOpening = true;
        StartCoroutine(ColorChangeIE());
        audio1.Play();
    }

    void OpaUpdate(float a) {
        fopa = a;
    }

    void FlagOpened() {

    }

    IEnumerator HurrayIE() {
        yield return new WaitForSeconds(.2f);
        BestText.SetActive(true);
        Hurray.SetActive(true);
    }

    /// <summary>
    /// Repeats while FlagOpening is true; nothing here resets it, so it runs until the object is
    /// destroyed.
    /// </summary>
    IEnumerator ColorChangeIE () {
        yield return new WaitForSeconds(.01f);
        if (FlagOpening) {
            BestMat.color = mat4.GetColor("_TopColor") + clr2; 
            StartCoroutine(ColorChangeIE());
        }
    }
}
