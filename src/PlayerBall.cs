using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// Shows the saved skin sprite, loaded from Resources; the default is "ballRegular".
/// </summary>
public class PlayerBall : MonoBehaviour
{

    private void Awake()
    {
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update()
    {
        // change The normal shoping ball to the saved ball
        transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Balls/" + PlayerPrefs.GetString("skinSaved", "ballRegular"));
    }
}
