/*
 * Launches the ball when it hits this springboard. If the contact touches boxCollider2D and the
 * other object is named "ball", it pushes the ball with force 1500 along this transform's up axis.
 * It then replays the animation, plays a sound and vibrates if enabled.
 */
using UnityEngine;

public class collision_springboard : MonoBehaviour {

    public AudioSource springboard_collision_sound;
    public Animator anim;
    public BoxCollider2D boxCollider2D;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }


    // Start is called before the first frame update
    void Start () {

        if (PlayerPrefs.GetString ("sound", "true").Equals ("false")) {
            springboard_collision_sound.mute = true;
        }
    }

    void OnCollisionEnter2D (Collision2D collision) {
        // IsTouching limits launches to contacts on this box collider, not on other colliders of
        // the object.
        if ((boxCollider2D.IsTouching (collision.collider))&&(collision.gameObject.name == "ball"))
        {
            if (PlayerPrefs.GetString ("vibration", "true").Equals ("true")) {
                    Vibration.Vibrate (5);

            }

            collision.rigidbody.AddForce(transform.up * 1500f);
            anim.Rebind();
            springboard_collision_sound.Play();
        }

    }
}
