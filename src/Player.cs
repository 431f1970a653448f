/*
 * Moves a physics ball around the vertical axis through the origin and makes it jump. While the
 * ball is active, each frame aims the Coordinator transform along the circle's tangent, checks for
 * ground below and turns mouse presses into one of three jump variants aimed at Coordinator2.
 * Trigger enter and exit handlers set and clear the flags that choose the variant. Outside the
 * tutorial, the ground check also sets Time.timeScale. Hitting an obstacle, or landing on a Helix
 * piece well below a death trigger, calls die, which resets the ball only when immortal is false.
 */
using UnityEngine;

public class Player : MonoBehaviour {


    Rigidbody rb;
    public float jumpForce;
    public float jumpForceUP;
    public ForceMode jumpForceMode;
    public bool immortal = true;

    public Transform Coordinator;
    public Transform Coordinator2;
    public Transform Coordinator3;
    Vector3 forcer;

    bool isActive;
    bool dying;

    public GameObject shadow;
    RaycastHit hit;
    LayerMask lm1;
    LayerMask lm2;
    public float raycastLength;

    Vector3 startPos;

    public float timeScale;

    bool jumpable1;
    bool jumpable2;
    bool jumpable3;
    bool autojump3;
    bool autojump1;

    float deathY;

    bool forceJump = false;

    float current;
    AudioSource Audio;
    public AudioClip jumpClip;
    public AudioClip dieClip;

    private GameObject mySkin;
    public Transform skinP;
    private Transform myTrans;

    public bool tutorial = false;

    public SphereCollider myCol;

	// Use this for initialization
	void Start () {
        myTrans = this.transform;
        startPos = transform.position;
        rb = GetComponent<Rigidbody>();
        Audio = GetComponent<AudioSource>();
        // A shift builds a mask for a single layer: lm1 matches only layer 8 and lm2 only layer
        // 10.
        lm1 = 1 << 8;
        lm2 = 1 << 10;
        // Caps spin so the ball's rotation stays slow even after strong jump forces.
        rb.maxAngularVelocity = .2f;
	}
	
	// Update is called once per frame
	void Update () {

        if (isActive) {

            // Drops the height and points at the origin, then turns 90° about Y to get the
            // tangent; e.g. at (5, y, 0) the direction is (-5, 0, 0), which becomes (0, 0, 5).
            Vector3 centre = new Vector3(transform.position.x, 0, transform.position.z);
            Vector3 targetDir = Vector3.zero - centre;
            targetDir = Quaternion.Euler(0, 90, 0) * targetDir;
            Coordinator.position = transform.position;
            Coordinator.LookAt(transform.position + targetDir);
            // The skin faces Coordinator2, the same point that every jump is aimed at.
            skinP.LookAt(Coordinator2);

            skinP.position = myTrans.position;


            setShadow();

            // Ground test reaching raycastLength, which setSkin sets to the collider radius; while
            // airborne, time runs at the inspector's timeScale unless the tutorial owns it.
            if (Physics.Raycast(Coordinator3.position, Vector3.down, out hit, raycastLength, lm1 ) ){
                if (!tutorial)
                    Time.timeScale = 1;
                jumpable1 = true;
               
            }
            else {
                if (!tutorial)
                    Time.timeScale = timeScale;
                jumpable1 = false;
            }



            if (Input.GetMouseButtonDown(0)  ){

                // Buffers an early press: if ground is within 1.25 units but not yet in reach,
                // autojump1 makes Jump1 fire on landing.
                if (!jumpable1  && Physics.Raycast(Coordinator3.position, Vector3.down, out hit, 1.25f, lm1)) {
                    autojump1 = true;
                }

                // A pending auto spring blocks manual jumps; otherwise Jump2 beats Jump3, which
                // beats the plain Jump1.
                if (autojump3 == false && jumpable1) {
                    
                    if (jumpable2) {
                        Jump2();
                    }

                    else {
                        if (jumpable3) {
                            Jump3();
                        }
                        else {
                            Jump1();
                        }
                    }
                }
            }

            // Auto jumps fire on the first grounded frame without a press, and Jump3 takes
            // priority over a buffered Jump1.
            if (autojump3 && jumpable1) {
                Jump3();
            }
            else if (autojump1 && jumpable1) { Jump1(); }
        }
        
	}

    void Jump1 () {

		// Clearing velocity first makes each jump's height and reach independent of the motion
		// before it.
		rb.velocity = Vector3.zero;
		Vector3 jumpDir = ( Coordinator2.position - transform.position).normalized;
        rb.AddForce (jumpDir * jumpForce ,jumpForceMode);

        rb.AddForce(Vector3.up * jumpForceUP , jumpForceMode);
        jumpSound();
        autojump1 = false;
	}

    void Jump2() {
        rb.velocity = Vector3.zero;
        Vector3 jumpDir = (Coordinator2.position - transform.position).normalized;
        // Fixed forces replace the inspector values. Clearing jumpable2 is what makes
        // OnTriggerExit play the springer when the ball leaves it.
        rb.AddForce(jumpDir * 489.5f * 1.3f, jumpForceMode);

        rb.AddForce(Vector3.up * 660 * 1.2f, jumpForceMode);
        jumpable2 = false;
        jumpSound();
    }

    void Jump3() {
        rb.velocity = Vector3.zero;
        Vector3 jumpDir = (Coordinator2.position - transform.position).normalized;
        // With forceJump, from AutoSpringer2, the push along the path is 489.5 × 1.3 ≈ 636;
        // otherwise it is 445. The upward push is 660 × 1.2 = 792 in both cases.
        if (forceJump) {
            rb.AddForce(jumpDir * 489.5f * 1.3f, jumpForceMode);

            rb.AddForce(Vector3.up * 660 * 1.2f, jumpForceMode);
        }
        else {
            rb.AddForce(jumpDir * 445, jumpForceMode);

            rb.AddForce(Vector3.up * 660 * 1.2f, jumpForceMode);
        }
        jumpable3 = false;
        autojump3 = false;

        jumpSound();
    }

    void setShadow() {
        // The shadow sits 0.015 above the surface found within 2 units below. Each frame it turns
        // 5% of the way toward the surface normal. With no surface found, it is moved far away so
        // it cannot be seen.
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 2f, lm1)) {
            shadow.transform.position = hit.point + Vector3.up * 0.015f;
            shadow.transform.forward = Vector3.Lerp(shadow.transform.forward, hit.normal, 5 * 0.01f);
        }
        else {
            shadow.transform.position = new Vector3(1000f, 1000f, 1000f);
        }
    }

    void OnCollisionEnter(Collision col) {
        if (col.gameObject.tag == "Obstacle") {
            die();

        }
        // After a death trigger, touching a Helix piece more than 2 units below the trigger height
        // is fatal.
        if (dying && col.transform.parent.tag == "Helix") {
            if (deathY > transform.position.y) {
                die();
            }
        }

    }

    void die() {
        // immortal defaults to true, so this does nothing until immortal is cleared.
        if (!immortal) {
            dieSound();
            FindObjectOfType<Trailor>().Stop();
            dying = false;
            setActive(false);
            shadow.transform.position += new Vector3(1000f, 0f, 0f);
            unSetSkin();
            GameManager.Instance.gameOver();
            this.transform.position = startPos;
            // Kinematic holds the ball at startPos until setActive(true) runs startForce, which
            // makes it physical again.
            rb.isKinematic = true;
            rb.velocity = Vector3.zero;
            transform.eulerAngles = Vector3.zero;
            skinP.localEulerAngles = Vector3.zero;
        }
    }

    public void setActive(bool active) {
        isActive = active;
        if (active)
            startForce();
    }

    public void GetToStartPos() {
        transform.position = startPos;
        skinP.localPosition = new Vector3(0 ,0 ,0);
    }

    void OnTriggerEnter(Collider col) {

        if (col.name.Contains("DeathTrigger")) {
            dying = true;
            // Records the height two units below the point of entry, for OnCollisionEnter to
            // compare.
            deathY = transform.position.y - 2f;
        }

        if (col.name == "Springer") {
            jumpable2 = true;
        }

        if (col.name == "PreTriangle") {
            jumpable3 = true;
        }

        if ( col.name == "AutoSpringer") {
            autojump3 = true;
        }

        if (col.name == "AutoSpringer2")
        {
            forceJump = true;
            autojump3 = true;
        }

        if (col.name == "ScoreDoor") {
            GameManager.Instance.addScore();
        }
    }

    void OnTriggerExit(Collider col) {
        if (col.name == "Springer") {
            // The springer animates only if jumpable2 was already cleared, which Jump2 does when
            // it uses the springer.
            if (jumpable2 == false) {
                col.GetComponent<Springer_Script>().Spring();
            }
            jumpable2 = false;
        }

        if (col.name == "PreTriangle") {
            jumpable3 = false;
        }

        if (col.name == "AutoSpringer") {
            if (jumpable2 == false) {
                col.GetComponent<Springer_Script>().Spring();
            }
            autojump3 = false;
        }

        if (col.name == "AutoSpringer2") {
            if (jumpable2 == false)
                col.GetComponent<Springer_Script>().Spring();
            forceJump = false;
            autojump3 = false;
        }
    }

    /// <summary>
    /// Repeats Update's tangent setup so Coordinator2 is in place before the first push, which has
    /// no upward part.
    /// </summary>
    void startForce () {
        Vector3 centre = new Vector3(transform.position.x, 0, transform.position.z);
        Vector3 targetDir = Vector3.zero - centre;
        targetDir = Quaternion.Euler(0, 90, 0) * targetDir;
        Coordinator.position = transform.position;
        Coordinator.LookAt(transform.position + targetDir);


        rb.isKinematic = false;
        Vector3 jumpDir = ( Coordinator2.position - transform.position).normalized;
		rb.AddForce (jumpDir * jumpForce, jumpForceMode);
    }


    void jumpSound() {
        Audio.clip = jumpClip;
        Audio.Play();
    }

    void dieSound() {
        Audio.clip = dieClip;
        Audio.Play();
    }

    public void setSkin(GameObject skin) {
        // Only one skin at a time; further calls are ignored until unSetSkin destroys it.
        if (mySkin == null) {
            mySkin = Instantiate(skin) as GameObject;
            mySkin.transform.parent = skinP;
            mySkin.transform.localPosition = new Vector3(0f, -0.434f, 0f);

            Skin sk = mySkin.GetComponent<Skin>();
            sk.PlayRot();
            // The collider and the ground ray take the skin's size, so the grounded test reaches
            // exactly to the ball's edge.
            myCol.radius = sk.ColSize;
            raycastLength = myCol.radius;
            mySkin.SetActive(true);
        }
    }

    public void unSetSkin() {
        Destroy(mySkin);
    }
}
