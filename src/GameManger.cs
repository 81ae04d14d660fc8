/*
 * Runs a level's pause, completion, next-level unlock, purchases and ads. Collision calls
 * Ball_In_Hole_Panel with the level's diamond count, which updates the saved totals, stores a
 * per-level best and shows the completion panel. passToNextLevel compares a price read from the
 * level buttons with the saved diamond balance. If the balance is short, notEnoughDiamonds offers
 * to buy the missing diamonds with gold or with rewarded videos. The static isPause and
 * isCompleteLevel flags are read by editObject to cancel editing. Interstitials appear only while
 * the "RemoveADS" preference is "false", and only on build indices that are multiples of 2, 7 or
 * 11, depending on the event.
 */
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManger : MonoBehaviour
{
  public GameObject ContentLevels;
  public GameObject panel_completeLevel;
  public GameObject panel_pause;
  public GameObject panel_notEnoughDiamonds;
  public Image Gold;
  public Sprite diamond;
  public TextMeshProUGUI word;
  public Image[] diamonds_Collected = new Image[3];
  public bool isBall_in_hole;
  public AudioSource sound_purchaseDiamonds;
  public AudioSource click_sound;
  public MovementBall ball;
  public LevelChanger levelchanger;

  /// <summary>
  /// Both flags are reset in Start because statics outlive the scene reload.
  /// </summary>
  public static bool isPause;
  public static bool isCompleteLevel;

  /// <summary>
  /// This flag is set only when the game-over interstitial is actually requested, so that ad is
  /// requested at most once per instance.
  /// </summary>
  private bool flagGameOver;

  /// <summary>
  /// This is a handle from AudioCenter.loadSound, released in OnDestroy.
  /// </summary>
  private int soundID;

  /// <summary>
  /// videosWatched counts rewards received by this instance. videosNeeded is set each time
  /// notEnoughDiamonds runs.
  /// </summary>
  private int videosWatched;
  private int videosNeeded;

  private InterstitialAd interstitial;
  private RewardBasedVideoAd rewardVideo;

  void Awake()
  {
    Application.targetFrameRate = 60;
    MobileAds.Initialize("YOUR_ADMOB_APP_ID");
  }

  // Start is called before the first frame update
  void Start()
  {
    soundID = AudioCenter.loadSound("Btn_Sound_Click");
    MenuManger.isAnimMenu = false;

    isPause = false;
    isCompleteLevel = false;

    RequestInterstitialAds();

    rewardVideo = RewardBasedVideoAd.Instance;
    RequestRewardVideoAds();
    // These handlers are removed in OnDestroy. Without that, the shared
    // RewardBasedVideoAd.Instance would keep calling into a destroyed level's manager.
    rewardVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
    rewardVideo.OnAdClosed += HandleRewardBasedVideoClosed;
  }

  // Update is called once per frame
  void Update()
  {

    if (PlayerPrefs.GetString("sound", "true").Equals("false"))
    {
      sound_purchaseDiamonds.mute = true;
      click_sound.mute = true;
    }
    else
    {
      sound_purchaseDiamonds.mute = false;
      click_sound.mute = false;
    }

    // Escape toggles pause unless the completion panel is showing. isPause is computed from the
    // panel's state before it is flipped.
    if (Input.GetKeyDown(KeyCode.Escape) && !panel_completeLevel.activeSelf)
    {
      panel_pause.transform.GetChild(0).GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = "" + SceneManager.GetActiveScene().buildIndex;
      isPause = !panel_pause.activeSelf;
      panel_pause.SetActive(!panel_pause.activeSelf);

      if (isPause == true)
      {

        // An ad appears only on opening the pause panel, and only at build indices 11, 22, 33 and
        // so on.
        if ((SceneManager.GetActiveScene().buildIndex % 11 == 0) && (PlayerPrefs.GetString("RemoveADS", "false").Equals("false")))
        {
          showInterstitialAd();

        }

      }

    }

    if (Input.GetKeyDown(KeyCode.Escape) && panel_notEnoughDiamonds.activeSelf)
    {
      panel_notEnoughDiamonds.SetActive(false);
    }

  }

  public void Ball_In_Hole_Panel(int countDiamonds)
  {
    // An ad appears on completing a level with an even build index. It is deferred 0.5 s through
    // Invoke by method name, so renaming showInterstitialAd silently breaks it.
    if ((SceneManager.GetActiveScene().buildIndex % 2 == 0) && (PlayerPrefs.GetString("RemoveADS", "false").Equals("false")))
    {

      Invoke("showInterstitialAd", 0.5f);

    }

    isCompleteLevel = true;

    int sumDiamonds = PlayerPrefs.GetInt("sumDiamonds", 0);
    // The level's best diamond count is saved under its build index as a string; for example,
    // level 4 uses key "4".
    int countOfDiamonds_Last_Completion_Level = PlayerPrefs.GetInt("" + SceneManager.GetActiveScene().buildIndex, 0);

    // Only improvements are added. For example, a previous best of 1 and a new count of 3 adds 2,
    // while replaying with 1 adds nothing.
    if ((countDiamonds - countOfDiamonds_Last_Completion_Level) > 0)
    {

      PlayerPrefs.SetInt("sumDiamonds", sumDiamonds + (countDiamonds - countOfDiamonds_Last_Completion_Level));

    }

    // The order matters: saveCountGold must read the old best before saveCountDiamondsinLevel
    // overwrites it. Otherwise a first three-diamond finish would already see 3 and award no gold.
    saveCountGold(countDiamonds);

    saveCountDiamondsinLevel(countDiamonds);

    panel_completeLevel.SetActive(true);
    // The level number is shown as the build index.
    panel_completeLevel.transform.GetChild(1).GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = "" + SceneManager.GetActiveScene().buildIndex;


    setDiamonds(countDiamonds);
    random_word(countDiamonds);
    isBall_in_hole = true;



  }

  public void gameOver()
  {
    if (!flagGameOver)
    {
      if ((SceneManager.GetActiveScene().buildIndex % 7 == 0) && (PlayerPrefs.GetString("RemoveADS", "false").Equals("false")))
      {

        flagGameOver = true;

        showInterstitialAd();

      }

    }

    // Reloads the current scene whether or not an ad was shown.
    levelchanger.FadeToLevel(SceneManager.GetActiveScene().buildIndex);
  }

  /// <summary>
  /// Like Escape, but it always opens the pause panel rather than toggling it.
  /// </summary>
  public void PauseGame()
  {
    if ((SceneManager.GetActiveScene().buildIndex % 11 == 0) && (PlayerPrefs.GetString("RemoveADS", "false").Equals("false")))
    {

      showInterstitialAd();

    }

    if (PlayerPrefs.GetString("vibration", "true").Equals("true"))
    {

      Vibration.Vibrate(20);

    }

    isPause = true;

    panel_pause.transform.GetChild(0).GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = "" + SceneManager.GetActiveScene().buildIndex;
    panel_pause.SetActive(true);
  }

  /// <summary>
  /// Mirrors the Escape handling in Update, without the interstitial.
  /// </summary>
  public void backButton()
  {
    if (!panel_completeLevel.activeSelf)
    {
      panel_pause.transform.GetChild(0).GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().text = "" + SceneManager.GetActiveScene().buildIndex;
      isPause = !panel_pause.activeSelf;
      panel_pause.SetActive(!panel_pause.activeSelf);
    }

    if (panel_notEnoughDiamonds.activeSelf)
    {
      panel_notEnoughDiamonds.SetActive(false);
    }

  }

  private void notEnoughDiamonds(int priceNextLevel)
  {

    // For example, a price of 10 with a balance of 4 gives 6 missing diamonds, costing 18 gold.
    int missingDiamonds = priceNextLevel - PlayerPrefs.GetInt("sumDiamonds", 0);

    int priceMissingDiamonds = missingDiamonds * 3;

    panel_notEnoughDiamonds.SetActive(true);

    panel_notEnoughDiamonds.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = "" + PlayerPrefs.GetInt("sumDiamonds", 0);

    panel_notEnoughDiamonds.transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = "" + PlayerPrefs.GetInt("sumGold", 0);

    panel_notEnoughDiamonds.transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = "Buy " + missingDiamonds + " missing Diamonds by Gold?";

    panel_notEnoughDiamonds.transform.GetChild(4).GetChild(0).GetComponent<TextMeshProUGUI>().text = "" + priceMissingDiamonds;

    panel_notEnoughDiamonds.transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = "UNLOCK LEVEL " + (SceneManager.GetActiveScene().buildIndex + 1);




    // One missing diamond needs one video. Otherwise half the missing count is needed, rounded
    // down, so 6 needs 3 and 5 needs 2.
    if (missingDiamonds == 1)
    {
      videosNeeded = 1;
    }
    else
    {
      videosNeeded = missingDiamonds / 2;
    }

    // Without ads, the button reads "Next level" and its second child is hidden.
    // buyDiamondsByVideo then grants the diamonds directly.
    if (PlayerPrefs.GetString("RemoveADS", "false").Equals("false"))
    {
      panel_notEnoughDiamonds.transform.GetChild(6).GetChild(0).GetComponent<TextMeshProUGUI>().text = "Watch Video " + videosWatched + "/" + videosNeeded;
    }
    else
    {
      panel_notEnoughDiamonds.transform.GetChild(6).GetChild(0).GetComponent<TextMeshProUGUI>().text = "Next level";
      panel_notEnoughDiamonds.transform.GetChild(6).GetChild(1).gameObject.SetActive(false);
    }


  }

  private void random_word(int countDiamonds)
  {

    // Random.Range with int bounds excludes the upper bound, so each inner switch picks 0 or 1.
    switch (countDiamonds)
    {

      case 0:

        setWordText_CompleteLevel("Cool");

        break;

      case 1:

        switch (Random.Range(0, 2))
        {
          case 0:

            setWordText_CompleteLevel("Good");

            break;

          case 1:

            setWordText_CompleteLevel("Well");

            break;
        }

        break;

      case 2:

        switch (Random.Range(0, 2))
        {
          case 0:

            setWordText_CompleteLevel("Amazing!");

            break;

          case 1:

            setWordText_CompleteLevel("Great!");

            break;
        }

        break;

      case 3:

        switch (Random.Range(0, 2))
        {
          case 0:

            setWordText_CompleteLevel("Excellent!");

            break;

          case 1:

            setWordText_CompleteLevel("Magnificent!");

            break;
        }

        break;

    }


  }

  private void setWordText_CompleteLevel(string text)
  {

    word.text = text;

  }

  private void setDiamonds(int countDiamonds)
  {

    // Fills the first n slots. A count of 0 leaves every slot unchanged.
    switch (countDiamonds)
    {

      case 1:

        diamonds_Collected[0].sprite = diamond;

        break;

      case 2:

        diamonds_Collected[0].sprite = diamond;

        diamonds_Collected[1].sprite = diamond;

        break;

      case 3:

        diamonds_Collected[0].sprite = diamond;

        diamonds_Collected[1].sprite = diamond;

        diamonds_Collected[2].sprite = diamond;

        break;


    }

  }

  public void passToNextLevel()
  {
    if (PlayerPrefs.GetString("vibration", "true").Equals("true"))
    {

      Vibration.Vibrate(20);

    }

    Button[] all_LvlButtons = ContentLevels.GetComponentsInChildren<Button>();

    // Build index 130 always advances without a price check. Otherwise, the button at the position
    // equal to the current build index holds the required total in its child 1 text. int.Parse
    // throws if that text is not a whole number.
    if ((SceneManager.GetActiveScene().buildIndex == 130) || ((int.Parse(all_LvlButtons[SceneManager.GetActiveScene().buildIndex].transform.GetChild(1).GetComponentInChildren<TextMeshProUGUI>().text) <= PlayerPrefs.GetInt("sumDiamonds", 0))))
    {

      levelchanger.FadeToLevel((SceneManager.GetActiveScene().buildIndex + 1));

    }
    else
    {

      notEnoughDiamonds(int.Parse(all_LvlButtons[SceneManager.GetActiveScene().buildIndex].transform.GetChild(1).GetComponentInChildren<TextMeshProUGUI>().text));

    }


  }

  public void Again_level()
  {
    levelchanger.FadeToLevel(SceneManager.GetActiveScene().buildIndex);

  }

  public void BackHome()
  {
    levelchanger.FadeToLevel(0);

  }

  public void ResumeLevel()
  {
    if (PlayerPrefs.GetString("vibration", "true").Equals("true"))
    {

      Vibration.Vibrate(20);

    }

    panel_pause.SetActive(false);

    isPause = false;

  }

  public void BuyOneMoveBuyGold()
  {
    if (PlayerPrefs.GetString("vibration", "true").Equals("true"))
    {

      Vibration.Vibrate(20);

    }

    int sumGoldAfterPurchase = PlayerPrefs.GetInt("sumGold", 0) - 1;

    // An extra move costs 1 gold and is granted only if the balance stays non-negative.
    if (sumGoldAfterPurchase >= 0)
    {

      PlayerPrefs.SetInt("sumGold", PlayerPrefs.GetInt("sumGold", 0) - 1);

      ball.moves++;

      panel_pause.SetActive(false);

      isPause = false;

      sound_purchaseDiamonds.Play();

    }

  }

  public void buyDiamondsByGold()
  {
    if (PlayerPrefs.GetString("vibration", "true").Equals("true"))
    {

      Vibration.Vibrate(20);

    }

    Button[] all_LvlButtons = ContentLevels.GetComponentsInChildren<Button>();

    int priceNextLevel = int.Parse(all_LvlButtons[SceneManager.GetActiveScene().buildIndex].transform.GetChild(1).GetComponentInChildren<TextMeshProUGUI>().text);

    int missingDiamonds = priceNextLevel - PlayerPrefs.GetInt("sumDiamonds", 0);

    // The gold price is re-read from the panel text that notEnoughDiamonds wrote, so that panel
    // must have been filled first.
    int priceMissingDiamonds = int.Parse(panel_notEnoughDiamonds.transform.GetChild(4).GetChild(0).GetComponent<TextMeshProUGUI>().text);

    if ((PlayerPrefs.GetInt("sumGold", 0) - priceMissingDiamonds) >= 0)
    {

      PlayerPrefs.SetInt("sumGold", PlayerPrefs.GetInt("sumGold", 0) - priceMissingDiamonds);
      // Adding the missing count sets the balance to exactly the price, so passToNextLevelDELAY
      // then advances.
      PlayerPrefs.SetInt("sumDiamonds", (PlayerPrefs.GetInt("sumDiamonds", 0) + missingDiamonds));

      panel_notEnoughDiamonds.SetActive(false);

      sound_purchaseDiamonds.Play();

      // The scene change is deferred 0.5 s through Invoke by name, as with the other delayed
      // calls.
      Invoke("passToNextLevelDELAY", 0.5f);

    }
    else
    {

      print("go to shop");

    }



  }

  public void buyDiamondsByVideo()
  {

    if (PlayerPrefs.GetString("RemoveADS", "false").Equals("false"))
    {

      ShowRewardVideoAd();

    }
    else
    {

      Button[] all_LvlButtons = ContentLevels.GetComponentsInChildren<Button>();

      int priceNextLevel = int.Parse(all_LvlButtons[SceneManager.GetActiveScene().buildIndex].transform.GetChild(1).GetComponentInChildren<TextMeshProUGUI>().text);

      int missingDiamonds = priceNextLevel - PlayerPrefs.GetInt("sumDiamonds", 0);

      PlayerPrefs.SetInt("sumDiamonds", (PlayerPrefs.GetInt("sumDiamonds", 0) + missingDiamonds));

      panel_notEnoughDiamonds.SetActive(false);

      Invoke("passToNextLevelDELAY", 0.5f);

    }



  }

  private void saveCountDiamondsinLevel(int countDiamonds)
  {
    // Keeps the maximum count ever reached for this level.
    if (PlayerPrefs.GetInt("" + SceneManager.GetActiveScene().buildIndex, 0) < countDiamonds)
    {

      PlayerPrefs.SetInt("" + SceneManager.GetActiveScene().buildIndex, countDiamonds);
      PlayerPrefs.Save();

    }

  }

  private void saveCountGold(int countDiamonds)
  {
    Gold.enabled = false;
    // Gold is awarded only when the saved best is below 3 and this run has all 3, meaning the
    // first perfect completion.
    if ((PlayerPrefs.GetInt("" + SceneManager.GetActiveScene().buildIndex, 0) < 3) && (countDiamonds == 3))
    {

      PlayerPrefs.SetInt("sumGold", PlayerPrefs.GetInt("sumGold", 0) + 1);

      Gold.enabled = true;

    }

  }

  private void passToNextLevelDELAY()
  {
    levelchanger.FadeToLevel((SceneManager.GetActiveScene().buildIndex + 1));

  }

  public void PlayClickSound()
  {

    // click_sound.mute mirrors the sound preference, since Update refreshes it every frame.
    if (!click_sound.mute)
    {

      AudioCenter.playSound(soundID);

    }

  }

  private void OnDestroy()
  {
    AudioCenter.unloadSound(soundID);
    rewardVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
    rewardVideo.OnAdClosed -= HandleRewardBasedVideoClosed;
  }

  //Advertising
  private void showInterstitialAd()
  {
    // If the ad has not loaded, nothing is shown and no new request is made. A new ad is requested
    // only on build indices that are multiples of 11.
    if (interstitial.IsLoaded())
    {
      interstitial.Show();

      if ((SceneManager.GetActiveScene().buildIndex % 11 == 0))
      {
        RequestInterstitialAds();
      }

      Debug.Log("SHOW AD XXX");
    }


  }

  private void RequestInterstitialAds()
  {
    string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    // Each request creates a new InterstitialAd and attaches the closed handler to that instance.
    interstitial = new InterstitialAd(adUnitId);

    AdRequest request = new AdRequest.Builder()
        .Build();

    interstitial.OnAdClosed += Interstitial_OnAdClosed;

    interstitial.LoadAd(request);
  }

  private void Interstitial_OnAdClosed(object sender, System.EventArgs e)
  {
  }

  private void RequestRewardVideoAds()
  {
    string id = "YOUR_REWARDED_AD_UNIT_ID";
    AdRequest request = new AdRequest.Builder().Build();
    rewardVideo.LoadAd(request, id);
  }

  private void ShowRewardVideoAd()
  {
    // If no video is loaded, a new one is requested, and the player must tap again.
    if (rewardVideo.IsLoaded())
    {

      rewardVideo.Show();

    }
    else
    {

      RequestRewardVideoAds();

    }

  }

  /// <summary>
  /// Counts rewarded views for this instance. Closing the ad compares videosWatched with
  /// videosNeeded.
  /// </summary>
  public void HandleRewardBasedVideoRewarded(object sender, Reward args)
  {
    videosWatched++;
    panel_notEnoughDiamonds.transform.GetChild(6).GetChild(0).GetComponent<TextMeshProUGUI>().text = "Watch Video " + videosWatched + "/" + videosNeeded;
  }

  public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
  {

    // Unlocks only when the count equals videosNeeded exactly. Otherwise the next video is loaded.
    if (videosWatched == videosNeeded)
    {

      // Sets the diamond balance to exactly the next price, as buyDiamondsByGold does, then
      // advances after 0.5 s.
      Button[] all_LvlButtons = ContentLevels.GetComponentsInChildren<Button>();

      int priceNextLevel = int.Parse(all_LvlButtons[SceneManager.GetActiveScene().buildIndex].transform.GetChild(1).GetComponentInChildren<TextMeshProUGUI>().text);

      int missingDiamonds = priceNextLevel - PlayerPrefs.GetInt("sumDiamonds", 0);

      PlayerPrefs.SetInt("sumDiamonds", (PlayerPrefs.GetInt("sumDiamonds", 0) + missingDiamonds));

      panel_notEnoughDiamonds.SetActive(false);

      Invoke("passToNextLevelDELAY", 0.5f);

    }
    else
    {
      RequestRewardVideoAds();
    }
  }
}
