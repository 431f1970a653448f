/*
 * On start, registers its score with GameManager as a pre-score; MakeCoin switches on one coin
 * chosen at random from the array.
 */
using UnityEngine;

public class Road : MonoBehaviour {
    public GameObject [] coins;

    public int score;
	// Use this for initialization
	void Start () {
        GameManager.Instance.addPreScore(score);
	}


    public void MakeCoin() {

        coins[Random.Range(0, coins.Length)].SetActive(true);

    }
}
