using UnityEngine;

public class MakeClone : MonoBehaviour {

    public Object cloner;
	// Use this for initialization
	void Start () {
        // 44 clones rotated 1 to 44 degrees about Y, parented here.
        for (int i = 1; i < 45; i++ ) {
            GameObject clone = Instantiate(cloner) as GameObject;
            clone.transform.eulerAngles = new Vector3(0, i, 90);
            clone.transform.parent = this.transform;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
