using UnityEngine;

public class GridObject : MonoBehaviour
{
    /// <summary>
    /// True while a grid exists, which makes Collision ignore the hole. OnDestroy clears it.
    /// </summary>
    public static bool isGrid;
    public Animator GridAnim;
    public AudioSource UnlockGrid;
    // Start is called before the first frame update
    void Start()
    {
        isGrid = true;

        if (PlayerPrefs.GetString("sound", "true").Equals("false"))
        {
            UnlockGrid.mute = true;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        isGrid = false;
    }

    public void PlayAnim()
    {
        UnlockGrid.Play();
        GridAnim.enabled = true;
        // The 0.2 s delay lets the unlock sound and animation start before the object is removed.
        Invoke("DestroyObject", 0.2f);
    }

    public void DestroyObject()
    {
        Destroy(this.gameObject);
    }
}
