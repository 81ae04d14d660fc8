using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using GoogleMobileAds.Api;

public class MenuManger : MonoBehaviour {
	
	public static bool isAnimMenu = true;

	//the panel with all the levels
	public GameObject panel_levels;
	//the panel in case the player didnt have enough diamonds for the next level
	public GameObject panel_notEnoughDiamonds;
	//the panel of shop
	public GameObject panel_shop;
	//the confirm panel to buy new skins panel
	public GameObject panel_buySKINS;
	//the options panel
	public GameObject panel_options;

	//A level container
	public GameObject ContentLevels;

	//will have all the different images of the diamonds. Middle&Final
	public Sprite[] countCollectedDiamonds = new Sprite[4];

	public Color closeLevel;
	public Color openLevel;

	//sum of diamonds in total & gold coins
	public TextMeshProUGUI sumDiamondsText;
	public TextMeshProUGUI sumGoldText;

	//array of all the levels buttons
	private Button[] buttons;

	//sounds
	public AudioSource click_sound;
	public AudioSource sound_purchaseDiamonds;
	public AudioSource sound_Error;

	private int priceNextLevel;

	public static Sprite PlayerBall;
	public static Sprite PlayerBall_in_hole;

	//sound of menu
	private int soundID;
	//level changer with fading
	public LevelChanger levelchanger;

	//ads
	public BannerView bannerAd;

	//menu animator
	public Animator MenuAnim;

	void Awake()
	{
		Application.targetFrameRate = 60;

		MobileAds.Initialize("ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX");
	}

	void Start()
	{
		soundID = AudioCenter.loadSound("Btn_Sound_Click");

		if (isAnimMenu == false)
		{
			MenuAnim.SetTrigger("isAnimMenu");
		}

		// The banner is created only when ads are not removed; the Hide and Show calls use the
		// same check because bannerAd is otherwise never created here.
		if (PlayerPrefs.GetString("RemoveADS", "false").Equals("false"))
		{
			showBannerAd();
		}

		getTheDiamondsOfLevel_andSetSuitImages();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (panel_notEnoughDiamonds.activeSelf == true)
			{
				panel_notEnoughDiamonds.SetActive(false);
				// Level buttons are disabled while the not-enough-diamonds dialog is open and must
				// be re-enabled whenever it closes.
				enableLevelButtons(true);
			}
			else if (panel_buySKINS.activeSelf == true)
			{
				panel_buySKINS.SetActive(false);
			}

			else if (panel_levels.activeSelf == true && panel_notEnoughDiamonds.activeSelf == false)
			{
				Panel("CloseLevelsPanel");
			}
			else if (panel_shop.activeSelf == true && panel_buySKINS.activeSelf == false)
			{
				Panel("CloseShopPanel");
			}
			else if (panel_options.activeSelf == true)
			{
				Panel("CloseOptionsPanel");
			}
		}

		// The mute state is re-read every frame so a change made in the options panel applies at
		// once.
		if (PlayerPrefs.GetString("sound", "true").Equals("false"))
		{
			click_sound.mute = true;
			sound_Error.mute = true;
			sound_purchaseDiamonds.mute = true;
		}
		else
		{
			click_sound.mute = false;
			sound_Error.mute = false;
			sound_purchaseDiamonds.mute = false;
		}
		
	}

    public void onBackPressed()
    {
        if (panel_notEnoughDiamonds.activeSelf == true)
        {
            panel_notEnoughDiamonds.SetActive(false);
            enableLevelButtons(true);
        }

        if (panel_buySKINS.activeSelf == true)
        {
            panel_buySKINS.SetActive(false);
        }
    }


    public void OpenOptionsPanel()
	{
		panel_options.SetActive(true);
		levelchanger.animator.SetTrigger("Fade_In");
	}

	public void CloseOptionsPanel()
	{
		panel_options.SetActive(false);
		levelchanger.animator.SetTrigger("Fade_In");
	}

	public void OpenShopPanel()
	{
		if (PlayerPrefs.GetString("RemoveADS", "false").Equals("false"))
		{
			bannerAd.Hide();
		}

		panel_shop.SetActive(true);
		levelchanger.animator.SetTrigger("Fade_In");
	}

	public void CloseShopPanel()
	{
		if (PlayerPrefs.GetString("RemoveADS", "false").Equals("false"))
		{
			bannerAd.Show();
		}

		panel_shop.SetActive(false);
		levelchanger.animator.SetTrigger("Fade_In");
	}

	public void OpenLevelsPanel()
	{
		if (PlayerPrefs.GetString("RemoveADS", "false").Equals("false"))
		{
			bannerAd.Hide();
		}

		panel_levels.SetActive(true);
		levelchanger.animator.SetTrigger("Fade_In");
	}

	public void CloseLevelsPanel()
	{
		if (PlayerPrefs.GetString("RemoveADS", "false").Equals("false"))
		{
			bannerAd.Show();
		}
		
		panel_levels.SetActive(false);
		levelchanger.animator.SetTrigger("Fade_In");
	}

	public void PlayClickSound()
	{
		if (!click_sound.mute)
		{
			AudioCenter.playSound(soundID);
		}
	}

	/// <summary>
	/// Whenever level is clicked, list of instructions is performed
	/// </summary>
	/// <param name="level"></param>
	public void levelClicked(int level)
	{
		//Vibrate
		if (PlayerPrefs.GetString("vibration", "true").Equals("true"))
		{
			Vibration.Vibrate(20);
		}

		PlayClickSound();

		// A level counts as unlocked only if its button color exactly equals openLevel, which the
		// startup code sets when the level's price is within the total diamonds.
		if ((buttons[level - 1]).image.color.Equals(openLevel))
		{
			
			PlayerBall = Resources.Load<Sprite>("Sprites/Balls/" + PlayerPrefs.GetString("skinSaved", "ballRegular"));
			PlayerBall_in_hole = Resources.Load<Sprite>("Sprites/Balls/" + PlayerBall.name + "_in_hole");
			levelchanger.FadeToLevel(level);

			if (PlayerPrefs.GetString("RemoveADS", "false").Equals("false"))
			{
				bannerAd.Hide();
			}
		}
		else
		{
			enableLevelButtons(false);
			sound_Error.Play();
			// The second child of each level button holds its diamond price as text; a non-numeric
			// text makes int.Parse throw.
			priceNextLevel = int.Parse((buttons[level - 1]).transform.GetChild(1).GetComponent<TextMeshProUGUI>().text);
			notEnoughDiamonds(level);
		}
		
	}

	/// <summary>
	/// function to open/close panels 
	/// </summary>
	/// <param name="function"></param>
	public void Panel(string function)
	{
	
		if (!function.Equals("CloseShopPanel"))
		{
			//Vibrate
			if (PlayerPrefs.GetString("vibration", "true").Equals("true"))
			{
				Vibration.Vibrate(20);
			}
			levelchanger.FadeToLevel(-999);
			// The panel method runs by name after 0.25 seconds, once the fade has started, so the
			// string must match a method of this class.
			Invoke(function, 0.25f);
		}
		else if (panel_buySKINS.activeSelf == false) //can't close shop panel if buy_SkIN panel is on
		{
			//Vibrate
			if (PlayerPrefs.GetString("vibration", "true").Equals("true"))
			{
				Vibration.Vibrate(20);
			}
			levelchanger.FadeToLevel(-999);
			Invoke(function, 0.25f);
		}

	}

	/// <summary>
	/// get the sum of total diamonds. For every level its their own diamonds 
	/// </summary>
	private void getTheDiamondsOfLevel_andSetSuitImages()
	{
		int sumGold = PlayerPrefs.GetInt("sumGold", 0);
		int sumDiamonds = PlayerPrefs.GetInt("sumDiamonds", 0);

		buttons = ContentLevels.GetComponentsInChildren<Button>();
		//set the cell image for each level by its collected diamonds
		for (int i = 0; i < buttons.Length; i++)
		{
			int collectedDiamonds;
            // Per-level diamond counts are stored under the level number as the key, starting at
            // "1".
            collectedDiamonds = PlayerPrefs.GetInt("" + (i+1), 0);
			

            // The saved per-level count indexes the sprite array directly, so it must stay between
            // 0 and the array length minus one.
            buttons[i].image.sprite = countCollectedDiamonds[collectedDiamonds];
		}

		for (int i = 0; i < buttons.Length; i++)
		{
			//change color of level cells that the player has suit diamonds for
			TextMeshProUGUI price = (buttons[i]).transform.GetChild(1).GetComponent<TextMeshProUGUI>();
            // Button order from GetComponentsInChildren is taken as level order, so button i is
            // level i+1.
            if (int.Parse(price.text) <= sumDiamonds)
			{
				buttons[i].image.color = openLevel;
			}
		}
		//set player diamonds and gold 
		sumDiamondsText.text = "" + sumDiamonds;
		sumGoldText.text = ""+ sumGold;
	}


	/// <summary>
	/// open panel in case of not enough diamonds. offer the player to buy them 
	/// diamonds for gold.
	/// </summary>
	/// <param name="level"></param>
	private void notEnoughDiamonds(int level)
	{
		//arguments for the panel
		int missingDiamonds = (priceNextLevel - PlayerPrefs.GetInt("sumDiamonds", 0));
		// Each missing diamond costs 3 gold; for example, a price of 10 with 7 diamonds held gives
		// 3 missing and 9 gold.
		int priceInGold = 3 * missingDiamonds;

		panel_notEnoughDiamonds.SetActive(true);
		panel_notEnoughDiamonds.transform.Find("TextSumTotalDiamonds").GetComponent<TextMeshProUGUI>().text = "" + PlayerPrefs.GetInt("sumDiamonds", 0);
		panel_notEnoughDiamonds.transform.Find("TextSumTotalGold").GetComponent<TextMeshProUGUI>().text = "" + PlayerPrefs.GetInt("sumGold", 0);
		panel_notEnoughDiamonds.transform.GetChild(3).GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + priceInGold;
		panel_notEnoughDiamonds.transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = "Buy " + missingDiamonds + " missing Diamonds by Gold?";
		// The shake animator is disabled when the panel opens, so the first failed purchase
		// enables it and later ones Rebind to replay it.
		panel_notEnoughDiamonds.transform.Find("buyByGold").Find("price").GetComponent<Animator>().enabled = false;
		panel_notEnoughDiamonds.transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = "UNLOCK LEVEL " + level;
	}

	/// <summary>
	/// buy diamonds by gold in case of not enough diamond. 
	/// level is locked otherwise. if player doesn't have enough coins funcion will shake 
	/// </summary>
	public void buyDiamondsByGold()
	{
		int missingDiamonds = (priceNextLevel - PlayerPrefs.GetInt("sumDiamonds", 0));
		// The gold price is read back from the panel text written by notEnoughDiamonds, so both
		// must stay in sync.
		int priceInGold = int.Parse(panel_notEnoughDiamonds.transform.GetChild(3).GetChild(0).GetComponent<TextMeshProUGUI>().text);

		if (PlayerPrefs.GetInt("sumGold", 0) - priceInGold >= 0)
		{
			PlayerPrefs.SetInt("sumGold", PlayerPrefs.GetInt("sumGold", 0) - priceInGold);
			PlayerPrefs.SetInt("sumDiamonds", PlayerPrefs.GetInt("sumDiamonds", 0) + missingDiamonds);
			// Rebuilding the buttons after the purchase recolors the levels that the new diamond
			// total unlocks.
			getTheDiamondsOfLevel_andSetSuitImages();

			panel_notEnoughDiamonds.SetActive(false);
			enableLevelButtons(true);
			sound_purchaseDiamonds.Play();
		}
		else//Shake the price gold if there is not enough money
		{
            if (panel_notEnoughDiamonds.transform.Find("buyByGold").Find("price").
				GetComponent<Animator>().isActiveAndEnabled)
			{
				panel_notEnoughDiamonds.transform.Find("buyByGold").Find("price").
                GetComponent<Animator>().Rebind();
			}
			else
			{
				panel_notEnoughDiamonds.transform.Find("buyByGold").Find("price").
				GetComponent<Animator>().enabled = true;
			}

		}

	}

	/// <summary>
	/// enables or disables all the buttons of levels
	/// </summary>
	/// <param name="flag"></param>
	private void enableLevelButtons(bool flag)
	{
		Button[] levelButtons = ContentLevels.GetComponentsInChildren<Button>();
		for (int i = 0; i < levelButtons.Length; i++)
		{
			levelButtons[i].interactable = flag;
		}
	}

	private void showBannerAd()
	{
		string adId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

		AdRequest request = new AdRequest.Builder().Build();

		bannerAd = new BannerView(adId, AdSize.SmartBanner, AdPosition.Bottom);
		bannerAd.LoadAd(request);

	}

	/// <summary>
	/// all sound need to be unload 
	/// </summary>
	void OnDestroy()
	{
		AudioCenter.unloadSound(soundID);
		if (bannerAd != null)
		{
			bannerAd.Destroy();
		}
	}
}
