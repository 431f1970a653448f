/*
 * Runs the game's world-space menus. Start parks the main, skins and game-over panel pairs off
 * screen, fades the scene in, slides the main pair in with iTween, and restores coins, mute state
 * and high score from PlayerPrefs. While clickable is set, each frame raycasts mouse presses and
 * dispatches a matching release by the hit collider's name: start or replay a run, open skins,
 * return home, toggle sound or call telbetorServices. gameOver, called from outside, records the
 * best score, saves coins and slides the game-over panels in. Timing relies on coroutines and
 * iTween callbacks named by string, so those method names must match the hashes that name them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour

{
	/// <summary>
	/// Set by the first Awake; any later MenuManager destroys its own GameObject and returns, so
	/// Instance keeps pointing at the first.
	/// </summary>
	private static MenuManager instance = null;

    public static MenuManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Each menu is a pair of panels that slide vertically: the upper one parks above at +y and the
    /// lower one below at -y, and both meet at local y 0 when shown.
    /// </summary>
    public GameObject mainUp;
	public GameObject mainDown;
	
	public GameObject skinUp;
	public GameObject skinDown;

	public GameObject overUp;
	public GameObject overDown;


	public GameObject soundMute;
	public GameObject soundUnMute;



	public Transform GiftPlace;
	public Transform Replay;


	/// <summary>
	/// Collider under the last press; on release a button acts only if the ray hits this same
	/// collider again.
	/// </summary>
	private Collider catchedObject=new Collider();


	void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }

    }

	/// <summary>
	/// Off-screen distances: y (10) for the main and skins pairs, y3 (12) for the game-over pair.
	/// </summary>
	float y=10;
	float y2;
	float y3=12;
	/// <summary>
	/// es1 eases panels in through h1 and es2 eases them out through h2; time is the duration of
	/// both.
	/// </summary>
	public iTween.EaseType es1;
	public iTween.EaseType es2;
	public float time;
	public float time_toskins;
	public iTween.EaseType es_toskins;
	public float delay;

	void Start () 
	{
		// References are found once here, so later calls on CS, gifts, telbetorServices and MC
		// depend on these lookups succeeding, and MusicController is read from this same
		// GameObject.
		telbetorServices=FindObjectOfType<Telbetor_Services>();
		gifts=FindObjectOfType<Gifts>();
		CS=FindObjectOfType<CharacterSlider>();
		MC=GetComponent<MusicController>();

		overDown.transform.localPosition=new Vector3(0,-y3,0);
		overUp.transform.localPosition=new Vector3(0,+y3,0);

		mainUp.transform.localPosition=new Vector3(0,y,0);
		mainDown.transform.localPosition=new Vector3(0,-y,0);

		skinDown.transform.localPosition=new Vector3(0,-y,0);
		skinUp.transform.localPosition=new Vector3(0,y,0);

		// h1 sends a panel to local y 0; h2 is shared by every slide-out, and its y is rewritten
		// before each MoveTo.
		h1=new Hashtable();
		h2=new Hashtable();

		h1.Add("y",0);
		h1.Add("time",time);
		h1.Add("easetype",es1);
        h1.Add("islocal",true);

		h2.Add("y",y);
		h2.Add("time",time);
		h2.Add("easetype",es2);
        h2.Add("islocal", true);

		// FadeDown resets the camera, backdrop and road spin, then fades the black fader from 1 to
		// 0; its completion callback OnFade1Complete picks the first camera zoom.
		FadeDown();

		mainIn();
		// A missing key reads as 0 coins; labels show the count over 100, so 37 coins reads
		// "37/100".
		Coins=PlayerPrefs.GetInt("coins");
		string c=Coins.ToString() +"/100";
		foreach(TextMesh t in CoinsTexts)
		{
			t.text=c;
		}

		// Mute is stored as muted=1 and applied through the global AudioListener volume; only the
		// button for the opposite action is switched on here.
		if(PlayerPrefs.GetInt("muted")==1)
		{
			soundMuted=true;

			AudioListener.volume=0;

			soundUnMute.SetActive(true);
		}

		else
		{
			soundMuted=false;
			soundMute.SetActive(true);
			AudioListener.volume=1;
		}

		highScore=PlayerPrefs.GetInt("highScore");
		_highScore1.text=highScore.ToString();
		_highScore2.text=highScore.ToString();


		// Any stored "na" key turns ads off, whatever its value.
		NoAds=PlayerPrefs.HasKey("na");
		EnableParticles(false);

	}


	void Update () 
	{
		// Play, Play2 and Replay clear clickable; it comes back through ClickableIE, which
		// gameOver starts with a 0.6 s wait.
		if(clickable)
			CheckButtons();

	}


	/// <summary>
	/// Fades the black fader to opaque over 1 s, then chains into FadeDown, which rebuilds the menu
	/// scene behind the black and fades it back out.
	/// </summary>
	private void FadeUp()
    {
        iTween.ValueTo(gameObject, iTween.Hash(

			"time",1,
			"from",0,
			"to",1,
			"easetype", iTween.EaseType.linear,

			"onupdate","FadeUPD",
			"oncomplete","FadeDown"		

		));
	}

	private void FadeDown()
    {
		CS.activeMainSkin();
		GameManager.Instance.setMenuColor();
		fader2.color=new Color(0,0,0,0);
		kamera.transform.position=new Vector3(0,2.47f,-28.33f);
		GameManager.Instance.StopRoadsSpin();
        iTween.ValueTo(gameObject, iTween.Hash(

			"time",1,
			"from",1,
			"to",0,
			"easetype", iTween.EaseType.linear,

			"onupdate","FadeUPD",
			"oncomplete","OnFade1Complete"		

		));
	}

	/// <summary>
	/// iTween callback named in the fade hashes; a is the fader's alpha.
	/// </summary>
	private void FadeUPD(float a)
	{
		fader.color=new Color(0,0,0,a);
	}



	private void OverFadeUp()
    {
        // Darkens the game-over backdrop to about 0.39 alpha; OverFadeDown fades it from there to 0.
        iTween.ValueTo(gameObject, iTween.Hash(

			"time",0.4f,
			"from",0,
			"to",0.3882353f,
			"easetype", iTween.EaseType.linear,

			"onupdate","OverFadeUPD"

		));
	}


	/// <summary>
	/// Reverse of OverFadeUp, taking the backdrop from about 0.39 back to 0 in 0.4 s.
	/// </summary>
	private void OverFadeDown()
    {
        iTween.ValueTo(gameObject, iTween.Hash(

			"time",0.4f,
			"from",0.3882353f,
			"to",0,
			"easetype", iTween.EaseType.linear,

			"onupdate","OverFadeUPD"		
		));

	}

	private void OverFadeUPD(float a)
	{
		fader2.color=new Color(0,0,0,a);
	}



	

	Hashtable h1;
    Hashtable h2;

	private void mainIn()
    {
        iTween.MoveTo(mainUp,h1);
        iTween.MoveTo(mainDown,h1);
	}

	/// <summary>
	/// Writes y into h2 before each MoveTo: with y = 10 the upper panel ends at 10 and the lower at
	/// -10.
	/// </summary>
	private void mainOut()
    {
        h2.Remove("y");
        h2.Add("y", y);
        iTween.MoveTo(mainUp,h2);
        h2.Remove("y");
        h2.Add("y", -y);
        iTween.MoveTo(mainDown,h2);
	}



	private void skinsIn()
    {
        iTween.MoveTo(skinUp, h1);
        iTween.MoveTo(skinDown, h1);
	}

	private void skinsOut()
    {
        h2.Remove("y");
        h2.Add("y", y);
        iTween.MoveTo(skinUp, h2);
        h2.Remove("y");
        h2.Add("y", -y);
        iTween.MoveTo(skinDown, h2);
	}



	private void overIn()
    {
        iTween.MoveTo(overUp, h1);
        iTween.MoveTo(overDown, h1);
	}

	/// <summary>
	/// Same as mainOut but with y3, so the game-over pair ends at 12 and -12.
	/// </summary>
	private void overOut()
    {
        h2.Remove("y");
        h2.Add("y", y3);
        iTween.MoveTo(overUp, h2);
        h2.Remove("y");
        h2.Add("y", -y3);
        iTween.MoveTo(overDown, h2);
	}
	public GameObject kamera;

	public float skindownDelay=0;

	public void gameOver()
    {
		StartCoroutine(GameOverIE());

	}

	/// <summary>
	/// After 0.4 s, reactivates the panels that ActivateUI hid during play and blocks input for 0.6
	/// s while the game-over pair slides in.
	/// </summary>
	IEnumerator GameOverIE()
    {
		yield return new WaitForSeconds(0.4f);
		EnableParticles(false);
		ActivateUI(true,0);
		StartCoroutine(ClickableIE(0.6f));

		// Only a strictly higher score counts; a tie takes the normal branch. A new best is saved,
		// reported through telbetorServices, and the leaderboard and best objects move up to make
		// room for the popup.
		if(score>highScore)
		{
			ScoreFlag.SetActive(false);
			BestScorePopUp.SetActive(true);
			LdrRtsObj.localPosition = new Vector3(0, 4.53f, 0);
			BstObj.localPosition = new Vector3(0, 5.57f, -3);
			highScore=score;
			PlayerPrefs.SetInt("highScore",highScore);
			telbetorServices.Report_Score(highScore);
			showingHighscore=true;
		}
		else
		{
			ScoreFlag.SetActive(true);
			BestScorePopUp.SetActive(false);
			LdrRtsObj.localPosition = new Vector3(0, 2.75f, 0);
			BstObj.localPosition = new Vector3(0, 3.56f, -3);
			showingHighscore=false;
		}

		_score1.text=score.ToString();
		_highScore1.text=highScore.ToString();
		_highScore2.text=highScore.ToString();

		// Muffles the music until Play, Play2 or Replay unmuffles it.
		MC.BypassMusic(true);

		OverFadeUp();
		overIn();

        // Coins are saved before gifts.AskGift receives the current count.
        PlayerPrefs.SetInt("coins",Coins);

		squareDeath++;

        gifts.AskGift(Coins);

        GiftPlace.localPosition = new Vector3(0, -2.48f, -3);

        Replay.localPosition = new Vector3(0, 0.8f, -3);
    }

	/// <summary>
	/// Blocks all menu input for delay seconds, then allows it again.
	/// </summary>
	public IEnumerator ClickableIE(float delay)
	{
		clickable=false;
		yield return new WaitForSeconds(delay);
		clickable=true;
	}

	bool clickable=true;
    RaycastHit hitInfo = new RaycastHit();

    LayerMask lm=32;

	/// <summary>
	/// A button fires only when press and release hit the same collider. The press calls BDown and
	/// stores the collider. The release calls PressUp on it, raycasts again and, on a match,
	/// switches on the GameObject name, so renaming a button object in the scene disconnects it.
	/// </summary>
	private void CheckButtons()
    {
		Button b=null;

        if (Input.GetMouseButtonDown(0))
        {

            // Rays reach 100 units from Camera.main and hit only layers in lm; on a miss hitInfo
            // has no collider, so catchedObject becomes null.
            Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 100f,lm);

            
                if (hitInfo.collider != null)
                {
					b=hitInfo.collider.GetComponent<Button>();
					if(b!=null)
					{
						
						b.BDown();

						
					}
                    
                }
				catchedObject=hitInfo.collider;
            

        }
        if(Input.GetMouseButtonUp(0))
        {

			// PressUp runs on release even when the finger has moved off the button, so the pressed
			// look is always undone.
			if(catchedObject!=null)
			{
				b= catchedObject.GetComponent<Button>();
				if(b!=null)
				{
					b.PressUp();
				}
			}



            Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hitInfo, 100f,lm);
            if (hitInfo.collider != null && hitInfo.collider==catchedObject)
            {
					switch(hitInfo.collider.name)
					{
						// Play from the main menu: the camera zoom, panel slide, game start and
						// music start together; the panels are deactivated after 1 s, once they
						// have slid away.
						case"Play":
							clickable = false;
							kamera.GetComponent<CameraZoomer>().PlayZoom();
							mainOut();
                                {
									CS.inactiveMainSkin();
									GameManager.Instance.StartGame();
									MC.StartMusic();
									MC.BypassMusic(false);
									gifts.PlayingTime();
									ActivateUI(false,1f);
                                
                                
                                if(!NoAds&&fromMenu)telbetorServices.Show_Banner_AD();

								EnableParticles(true);
								BstObj.localPosition = new Vector3(0, 3.56f, -3);
							}
						break;

						// CS.goPlay returns a delay; after it, Play2IE closes the picker, slides
						// the skins pair out and starts the run.
						case"Play2":
							clickable = false;
							StartCoroutine(Play2IE(CS.goPlay()));
							ActivateUI(false, 1);
                                BestScorePopUp.SetActive(false);
                                if (!NoAds && fromMenu) telbetorServices.Show_Banner_AD();

								EnableParticles(true);
								BstObj.localPosition = new Vector3(0, 3.56f, -3);

                                break;

						// Replay skips the camera zoom and music restart. It slides the game-over
						// pair out, clears the backdrop and unmuffles the music that gameOver
						// muffled.
						case"Replay":
							clickable = false;
							overOut();
							GameManager.Instance.StartGame();

							 OverFadeDown();


							MC.BypassMusic(false);
							gifts.PlayingTime();
							ActivateUI(false,1f);
                                BestScorePopUp.SetActive(false);
                                EnableParticles(true);
								BstObj.localPosition = new Vector3(0, 3.56f, -3);
                        break;

						// Input is blocked for 0.6 s while the main pair slides out and the skins
						// pair slides in.
						case"Skins":
							StartCoroutine(ClickableIE(0.6f));
							CS.StartPick();
							kamera.GetComponent<CameraZoomer>().inSkins();
							mainOut();
							skinsIn();

						break;

						case"Skins2":
							StartCoroutine(ClickableIE(0.6f));
							goToSkins2();
						break;

						// FadeUp blacks out for 1 s and FadeDown then fades back over 1 s;
						// toMenuIE brings the main pair in at 1.6 s, 0.6 s into the fade back.
						// fromMenu makes OnFade1Complete use the skins zoom.
						case"Home":
							GameManager.Instance.unSetSkin();
							overOut();
							FadeUp();
							StartCoroutine(toMenuIE(1.6f));


							LdrRtsObj.localPosition = new Vector3(0, 2.75f, 0);
							BstObj.localPosition = new Vector3(0, 3.56f, -3);

							MC.StopMusic();

							if(!NoAds)telbetorServices.Destroy_Banner();
							fromMenu=true;
						break;

						case"Twitter":
							Application.OpenURL("https://twitter.com/examplepublisher");
						break;

						case"Facebook":
							Services.FB_Open_Page("FACEBOOK_PAGE_ID","FACEBOOK_PAGE_ID");
						break;

						case"TwitterLike":
							TwitterLike();
						break;
                        
                        case "PublisherLike":
							PublisherLike();
						break;

							case "JalrotraLike":
							JalrotraLike();
							break;

							case"CubwayLike":
							break;

							case"StackLike":
							break;

						case"RateUs":
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplepublisher.helixgame");
						break;

						// Sets the static flag, silences the global listener and saves muted=1.
						case"soundMute":
							soundMuted=true;
							soundMute.SetActive(false);
							soundUnMute.SetActive(true);
							AudioListener.volume=0;

							PlayerPrefs.SetInt("muted",1);

						break;

						case"soundUnMute":
							soundMuted=false;
							soundMute.SetActive(true);
							soundUnMute.SetActive(false);
							AudioListener.volume=1;

							PlayerPrefs.SetInt("muted",0);
						break;

						case "Gifts":
							gifts.getGift();
                        break;

							case"NoAds":
							NoAdsPopUp.SetActive(true);
							break;

							case"CloseNoAds":
							NoAdsPopUp.SetActive(false);
							break;

							case"Help":
							HelpPopUp.SetActive(true);
							break;

							case"NoHelp":
							HelpPopUp.SetActive(false);
							break;


							case"Leaderboards":
							telbetorServices.Show_Leaderboard_UI();
							break;

							case"ShareBestScore":
							telbetorServices.Share(highScore);
							BestScorePopUp.SetActive(false);
							break;

							case"Purchase":
							telbetorServices.Purchase();
							break;

							case"Restore":
							telbetorServices.Restore();
							break;

							case"JalrotraPage":
							Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
							break;
							case"JalrotraFacebook":
							Application.OpenURL("https://www.facebook.com/examplestudio/");
							break;
							case"JalrotraTwitter":
							Application.OpenURL("https://twitter.com/examplestudio");
							break;

							case"Cubway":
							Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.cubway");
							break;
					}
                // b is the Button found on catchedObject at release. ButtonSound also checks
                // soundMuted, so the soundUnMute click is heard because it plays after unmuting.
                if (hitInfo.collider.name != "soundMute")
                    if (b != null) ButtonSound();

			}
		}

	}


	/// <summary>
	/// Slides the main pair in after delay seconds; Home passes 1.6.
	/// </summary>
	IEnumerator toMenuIE(float delay)
	{
		yield return new WaitForSeconds(delay);
		mainIn();
	}


	private void ButtonSound()
    {
		if(!soundMuted)
			buttonSound.Play();
	}





	/// <summary>
	/// From game over: stops road spin, opens the picker, swaps the game-over pair for the skins
	/// pair and clears the backdrop. GetNewSkin reuses it.
	/// </summary>
	private void goToSkins2(){
		GameManager.Instance.StopRoadsSpin();
		CS.StartPick();
		kamera.GetComponent<CameraZoomer>().inSkins();
		overOut();
		skinsIn();
    
		OverFadeDown();
	}

	/// <summary>
	/// Negative amounts subtract. Labels and PlayerPrefs update on every call, so 37 plus 10 shows
	/// "47/100" and is saved at once.
	/// </summary>
	public void addCoins(int add)
	{
		Coins+=add;
		string c=Coins.ToString() +"/100";
		foreach(TextMesh t in CoinsTexts)
		{
			t.text=c;
		}
		PlayerPrefs.SetInt("coins",Coins);
	}


	public void GotCoin()
	{
		addCoins(1);
		GotCoinAnimation.Play();
	}

    public void GetNewSkin()
    {
        GameManager.Instance.StopRoadsSpin();
        goToSkins2();
        CS.BuySkin();
        // The 100 coins are taken without a balance check here; callers are expected to use
        // NewSkinAvailable first.
        addCoins(-100);
    }

    public bool NewSkinAvailable()
    {
        return (CS.isAvailableNewSkin());
    }

	/// <summary>
	/// Adds one per call; the overload below sets the score outright. gameOver compares the result
	/// with highScore.
	/// </summary>
	public void UpdateScore()
	{
		score++;
	}

	public void UpdateScore(int i)
	{
		score=i;
	}



	/// <summary>
	/// Runs after the delay from CS.goPlay and does what Play does for the run itself, but from the
	/// skins screen.
	/// </summary>
	IEnumerator Play2IE(float delay)
	{
		yield return new WaitForSeconds(delay);
		CS.EndPick();

		skinsOut();
		kamera.GetComponent<CameraZoomer>().OutSkins();
		GameManager.Instance.StartGame();

		MC.StartMusic();
		MC.BypassMusic(false);
		gifts.PlayingTime();
	}

	private void ActivateUI(bool active,float delay)
	{
		StartCoroutine(ActivateUIIE(active,delay));
	}

	/// <summary>
	/// Toggles both main and skins panels but only the upper game-over panel; overDown keeps its
	/// state.
	/// </summary>
	IEnumerator ActivateUIIE(bool active,float delay)
	{
		yield return new WaitForSeconds(delay);
		mainUp.SetActive(active);
		mainDown.SetActive(active);

		skinUp.SetActive(active);
		skinDown.SetActive(active);

		overUp.SetActive(active);
	}




	
	public int GetCoinCount()
	{
		return (Coins);
	}
	
	/// <summary>
	/// Opens the page, stores liked1, hides the button found by name, then writes skin2=0 and
	/// grants skin 2 through CS.finalBuySkin2.
	/// </summary>
	public void TwitterLike()
	{
		Application.OpenURL("https://www.instagram.com/examplepublisher/");
		PlayerPrefs.SetInt("liked1",1);
		GameObject.Find("TwitterLike").SetActive(false);
		PlayerPrefs.SetInt("skin"+2,0);
		CS.finalBuySkin2(2);
	}


	/// <summary>
	/// Same pattern as TwitterLike with liked3 and skin 7.
	/// </summary>
	public void JalrotraLike()
	{
		Application.OpenURL("https://www.facebook.com/examplestudio/");
		PlayerPrefs.SetInt("liked3",1);
		GameObject.Find("JalrotraLike").SetActive(false);
		PlayerPrefs.SetInt("skin"+7,0);
		CS.finalBuySkin2(7);
	}


	/// <summary>
	/// Same pattern with liked2 and skin 4.
	/// </summary>
	public void PublisherLike()
	{
		Services.FB_Open_Page("FACEBOOK_PAGE_ID","FACEBOOK_PAGE_ID");
		PlayerPrefs.SetInt("liked2",1);
		GameObject.Find("PublisherLike").SetActive(false);
		PlayerPrefs.SetInt("skin"+4,0);
		CS.finalBuySkin2(4);
	}
	/// <summary>
	/// Plays the restore animation only while NoAdsRestoreObj is inactive.
	/// </summary>
	public void RestoreAnimation()
	{
		if(!NoAdsRestoreObj.activeSelf)
		{
			NoAdsRestoreAnim.Play();
		}
	}

	/// <summary>
	/// Adds 10 coins, then fades bonusText from opaque yellow to clear over 1 s through TextUpdate.
	/// </summary>
	public void AddShareCoins()
	{
		addCoins(10);
		coinSound.Play();
		 iTween.ValueTo(gameObject, iTween.Hash(

			"time",1,
			"from",1,
			"to",0,
			"easetype", iTween.EaseType.linear,

			"onupdate","TextUpdate"		

		));

	}
	private void TextUpdate(float a)
	{
		bonusText.color=new Color(1,1,0,a);
	}




	

	
	public AudioSource buttonSound;

    public AudioSource coinSound;

	public TextMesh _highScore1;
	public TextMesh _highScore2;
	public TextMesh _score1;
	public TextMesh _score2;
	public int highScore=0;
	private int score=0;
	public SpriteRenderer fader;
	public SpriteRenderer fader2;
	private CharacterSlider CS;
	private MusicController MC;

	private int squareDeath;
	private int Coins=0;
    public TextMesh[] CoinsTexts;

   
    public Animation GotCoinAnimation;
	public Animation NoAdsRestoreAnim;
	public GameObject NoAdsRestoreObj;

    private Gifts gifts;
    private Telbetor_Services telbetorServices;
    /// <summary>
    /// Static, so the mute state is shared across instances and readable from other classes.
    /// </summary>
    public static bool soundMuted=false;

	public bool NoAds=false;

	public GameObject ScoreFlag;
    public GameObject NoAdsPopUp;
    public GameObject BestScorePopUp;
    public GameObject HelpPopUp;

	public Transform LdrRtsObj;
	public Transform BstObj;

	bool showingHighscore=false;

	public ParticleSystem particles1;
	public ParticleSystem particles2;

	public TextMesh bonusText;

	static Dictionary<string,int> qk;

	/// <summary>
	/// True at start and after Home. OnFade1Complete reads it to choose the zoom and then clears
	/// it; Play and Play2 also check it before showing a banner.
	/// </summary>
	bool fromMenu=true;

	void OnFade1Complete()
	{
		if(fromMenu)
			kamera.GetComponent<CameraZoomer>().inSkins();
		else
			kamera.GetComponent<CameraZoomer>().InitialZoom();
		fromMenu=false;
	}



	/// <summary>
	/// Plays or stops both particle systems together: off in menus, on during a run.
	/// </summary>
	void EnableParticles(bool value)
	{
		if(value)
		{
			particles1.Play();
			particles2.Play();
		}
		else
		{
			particles1.Stop();
			particles2.Stop();
		}
	}
}
