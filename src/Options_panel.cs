/*
 * Backs a settings panel: it reads the sound, music and vibration switches from PlayerPrefs, shows
 * the matching on or off sprite on each button, and flips a switch when its button handler runs.
 * Each switch is stored as the string "true" or "false", and only an exact "false" counts as off,
 * so a missing key means on; MovementBall reads the same sound and vibration keys. The panel can
 * also share a text message through an Android intent, open a store page and open a mail link.
 */
using UnityEngine;

using UnityEngine.UI;

public class Options_panel : MonoBehaviour
{
    public AudioSource click_sound;

    // buttons images
    public Image btn_sound, btn_music, btn_vibration;

    // sprites for buttons
    public Sprite music_off, music_on, sound_off, sound_on, vibration_off, vibration_on;

    public GameObject RemoveADS;

    private void Awake()
    {
        Application.targetFrameRate = 60;
    }
    // Start is called before the first frame update
    void Start()
    {
        // The RemoveADS object is hidden only once that key holds "true".
        if (PlayerPrefs.GetString("RemoveADS", "false").Equals("true")){
            RemoveADS.SetActive(false);
        }

        if(PlayerPrefs.GetString("sound", "true").Equals("false")){
            btn_sound.sprite = sound_off; // sound have been off
        }
        else{
            btn_sound.sprite = sound_on;
        }

        if (PlayerPrefs.GetString("music", "true").Equals("false")){
            btn_music.sprite = music_off; // music have been off
        }else{
            btn_music.sprite = music_on;
        }

        if (PlayerPrefs.GetString("vibration", "true").Equals("false")){
            btn_vibration.sprite = vibration_off; // vibration have been off
        }
        else{
            btn_vibration.sprite = vibration_on;
        }
    }

    void Update()
    {
        // Rechecked every frame so the click sound follows a toggle at once.
        if (PlayerPrefs.GetString("sound", "true").Equals("false")){
            click_sound.mute = true;
        }else{
            click_sound.mute = false;
        }
    }


    public void sound_on_off(){
        // Each toggle writes the opposite value and swaps the sprite together, so the button keeps
        // showing the stored state.
        if(PlayerPrefs.GetString("sound", "true").Equals("false")){ // sound have been off

            PlayerPrefs.SetString("sound", "true");
            btn_sound.sprite = sound_on;
        }
        else{
            PlayerPrefs.SetString("sound", "false");
            btn_sound.sprite = sound_off;
        }
    }
    public void music_on_off()
    {
        if (PlayerPrefs.GetString("music", "true").Equals("false")){ // music have been off

            PlayerPrefs.SetString("music", "true");
            btn_music.sprite = music_on;
        }
        else{
            PlayerPrefs.SetString("music", "false");
            btn_music.sprite = music_off;
        }
    }
    public void vibration_on_off(){
        if (PlayerPrefs.GetString("vibration", "true").Equals("false")){ // vibration have been off

            PlayerPrefs.SetString("vibration", "true");
            btn_vibration.sprite = vibration_on;
        }
        else{
            PlayerPrefs.SetString("vibration", "false");
            btn_vibration.sprite = vibration_off;
        }
    }

    public void ShareText()
    {

        string title = "Enter The Ball"; // set title
        string message = "https://play.google.com/store/apps/details?id=com.AlneZa.entertheball2  Download this game!"; // write the message

        //create a text sharing object
        click_sound.Play();
        // Builds an ACTION_SEND intent of type text/plain with subject and text extras through the
        // Android Java bridge, then starts it from Unity's current activity, so this needs an
        // Android player. setAction and putExtra return the Intent, which is why
        // Call<AndroidJavaObject> is used.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), title);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
        //create object of the Unity Player
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        //start the share activity
        currentActivity.Call("startActivity", intentObject);
    }

    public void RateUs(){
        // Rate Us
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.AlneZa.entertheball2");
    }

    public void SendEmail(){
        string email = "support@studio.example";
        // A mailto link hands the address to whatever app the device uses for mail.
        Application.OpenURL("mailto:" + email);
    }

}
