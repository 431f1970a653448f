/*
 * A singleton that holds fixed lookup tables for weighted random picks. RRandom(i) reads one of
 * the first i×10 entries of a table where entry j holds j/10, so it returns 0 to i−1 evenly; e.g.
 * i = 3 reads indices 0–29 and yields 0, 1 or 2. Stage2Random returns 1 with 70% chance, otherwise
 * 2; Stage3Random returns 1 with 80% chance. The tables are filled in Start, so calls made earlier
 * read zeros.
 */
using UnityEngine;

public class RandomManager : MonoBehaviour {
	private static RandomManager instance = null;

	private static int [] RandomArray = new int[1000] ;
	private static int [] Stage2RandomArray = new int[100] ;
	private static int [] Stage3RandomArray = new int[100] ;
	private int Stage2FirstPart = 70;
	private int Stage3FirstPart = 80;
	
	public static RandomManager Instance{
		get { return instance; }
	}
	
	void Awake () {
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		} else {
			instance = this;
		}
	}

	// Use this for initialization
	void Start () {
		//  First Stage  

		for (int i=0; i<RandomArray.Length; i++) {
			RandomArray [i] = i/10;
		}

		//  Second Stage 

		int k = 0;
		for (k = 0; k<Stage2FirstPart; k++) {
			Stage2RandomArray[k] = 1;
		}
		for (; k <Stage2RandomArray.Length; k++) {
			Stage2RandomArray[k] = 2;
		}

		// Third Stage

		k = 0;
		for (k = 0; k<Stage3FirstPart; k++) {
			Stage3RandomArray[k] = 1;
		}
		for (; k <Stage3RandomArray.Length; k++) {
			Stage3RandomArray[k] = 2;
		}
	}

	void Update () {

	}

	public static int RRandom (int i) {
		// i must be 0–100 to stay inside the 1000 entries; i = 0 gives Range(0, 0), which reads
		// index 0 and returns 0.
		return RandomArray [Random.Range(0,i * 10)];
	}

	public static int Stage2Random () {
		return Stage2RandomArray [Random.Range (0, 100)];
	}
	
	
	public static int Stage3Random () {
		return Stage3RandomArray [Random.Range (0, 100)];
	}


}
