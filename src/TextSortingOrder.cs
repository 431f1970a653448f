using UnityEngine;

public class TextSortingOrder : MonoBehaviour {
    public int order;
	// Use this for initialization
	void Start () {
        // Lets text meshes sort against sprites, which the inspector cannot set for them.
        this.GetComponent<Renderer>().sortingOrder = order;
	}
}
