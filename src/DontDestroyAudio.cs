using UnityEngine;
using UnityEngine.SceneManagement;

public class DontDestroyAudio : MonoBehaviour
{
    /// <summary>
    /// Static, so a copy created by a later scene load does not restart the music and is destroyed.
    /// </summary>
    private static bool hasPlayed = false;
    public AudioSource music;
    void Awake()
    {
        Application.targetFrameRate = 60;

        if (!hasPlayed) {
            music.Play();
            hasPlayed = true;
        }else{
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame so a change in settings applies at once.
        if (PlayerPrefs.GetString("music", "true").Equals("false")) {
            music.mute = true;
        }else{
            music.mute = false;
        }
    }
}
