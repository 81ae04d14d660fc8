using UnityEngine;

/// <summary>
/// Plays the tutorial hand in the first practice level until the player taps, and shows it again
/// when the ball stops.
/// </summary>
public class practiceLevelOne : MonoBehaviour
{
    public GameObject practiceAnim;

    private bool flagStartAnim = true;

    public Rigidbody2D RbBall;
    public Animator clickAnim;

    private void Awake()
    {
        Application.targetFrameRate = 60;
    }

    private void Update()
    {
        // check touch on screen
        if (Input.GetMouseButtonDown(0))
        {
            flagStartAnim = false;
        }else{
            hideHandAfterClick();
        }

        // check: ball stoped to show the hand animation again
        if (RbBall.velocity.sqrMagnitude < 2f)
        {
            practiceAnim.SetActive(flagStartAnim);
        }else{
            flagStartAnim = true;
        }

    }
    void showHandUnlessHeld()
    {
        // waite until the ball stop moving to show the animaion
        if(!Input.GetMouseButton(0)){
            flagStartAnim = true;
        }
        practiceAnim.SetActive(flagStartAnim);
    }
    void hideHandAfterClick(){
        // check: hand animation for first time, make the ball shooting
        if (flagStartAnim)
        {
            // Waits until the click animation has run past the end of its first loop,
            // normalizedTime 1.1.
            if (clickAnim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.1f)
            {
                flagStartAnim = false;
                practiceAnim.SetActive(flagStartAnim); // practiceAnim
                // Two seconds later the hand returns only if the screen is not held.
                Invoke("showHandUnlessHeld", 2f);
            }
        }
    }

}
