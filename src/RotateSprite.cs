using UnityEngine;

/// <summary>
/// Clicking flips the wall's z angle; for example, 30° becomes -30°.
/// </summary>
public class RotateSprite : MonoBehaviour
{
    public Transform WallTransform;

    public AudioSource click_sound;
    private void Awake()
    {
        Application.targetFrameRate = 60;
    }
    void RotateObject(){
        // mirror the wall's rotation angle
        WallTransform.rotation = Quaternion.Euler(0, 0, -WallTransform.rotation.eulerAngles.z);
    }

    void OnMouseDown() {
        // If the target is clicked, rotate it.
        RotateObject();
        click_sound.Play();
    }
}
