using UnityEngine;

/// <summary>
/// The gift offered at game over: a new skin for 100 coins while one is left to buy, else a coins
/// gift once its wait has passed since the last one was taken.
/// </summary>
public class Gifts : MonoBehaviour {

    public GameObject NewSkinGift;
    public GameObject CoinsGift;
    public GameObject CoinsGiftEffect;
    public int giftCoins;
    public float giftWait;

    // 0 none, 1 new skin, 2 coins.
    int gift;
    float coinsGiftReady;

    public void AskGift (int coins) {
        if (coins >= 100 && MenuManager.Instance.NewSkinAvailable())
            gift = 1;
        else if (Time.time >= coinsGiftReady)
            gift = 2;
        else
            gift = 0;
        NewSkinGift.SetActive(gift == 1);
        CoinsGift.SetActive(gift == 2);
    }

    public void getGift () {
        if (gift == 1) {
            MenuManager.Instance.GetNewSkin();
        } else if (gift == 2) {
            MenuManager.Instance.addCoins(giftCoins);
            CoinsGiftEffect.SetActive(true);
            coinsGiftReady = Time.time + giftWait;
        }
        PlayingTime();
    }

    /// <summary>
    /// A run starts, so any offer ends.
    /// </summary>
    public void PlayingTime () {
        gift = 0;
        NewSkinGift.SetActive(false);
        CoinsGift.SetActive(false);
    }
}
