/*
 * Drives tutorial text chosen by the active scene's name. In four scenes the text is simply hidden
 * after a fixed delay. In two others the displayed text itself is the current step:
 * editObject.isClicked moves it from the first prompt to the second, a held press then moves it to
 * the third, and editObject.isClicked turning false hides it. Each check compares exact strings,
 * so changing a prompt means changing both its assignment and its comparison.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class practice_explanationManger : MonoBehaviour
{

    public TextMeshProUGUI explanation;

    private bool flagStartCheckDragging;

    private void Awake()
    {
        Application.targetFrameRate = 60;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Each listed scene gets its own delay; other scenes start no timer here.
        if (SceneManager.GetActiveScene().name == "level 2 P")
        {
            Invoke("DisableExplanation", 4.5f);
        }
        if (SceneManager.GetActiveScene().name == "level 1 PPP")
        {
            Invoke("DisableExplanation", 5.5f);
        }
        if (SceneManager.GetActiveScene().name == "level 1 PPPP")
        {
            Invoke("DisableExplanation", 5f);
        }
        if (SceneManager.GetActiveScene().name == "FinishLevels")
        {
            Invoke("DisableExplanation", 7f);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (SceneManager.GetActiveScene().name == "level 1 PP")
        {
            if (editObject.isClicked && explanation.text.Equals("Click on the pencil"))
            {
                explanation.text = "Touch the screen and drag your finger vertically";
                transform.GetComponent<Animator>().SetBool("isClicked", true);
                // The drag check is armed 0.5 s later, so a press held during that half second
                // does not skip the second prompt; once set, the flag is never cleared.
                Invoke("changeTheFlagDragToTrue", 0.5f);
            }
            if (Input.GetMouseButton(0) && flagStartCheckDragging && explanation.text.Equals("Touch the screen and drag your finger vertically"))
            {
                explanation.text = "To end, click on the V";
                transform.GetComponent<SpriteRenderer>().enabled = false;
            }
            if (!editObject.isClicked && explanation.text.Equals("To end, click on the V"))
            {
                explanation.enabled = false;
            }
        }

        // Same three steps as above, with a different middle prompt.
        if (SceneManager.GetActiveScene().name == "level 1 P")
        {
            if (editObject.isClicked && explanation.text.Equals("Click on the pencil"))
            {
                explanation.text = "Touch the screen and the springboard look at your touch position";
                transform.GetComponent<Animator>().SetBool("isClicked", true);
                Invoke("changeTheFlagDragToTrue", 0.5f);
            }
            if (Input.GetMouseButton(0) && flagStartCheckDragging && explanation.text.Equals("Touch the screen and the springboard look at your touch position"))
            {
                explanation.text = "To end, click on the V";
                transform.GetComponent<SpriteRenderer>().enabled = false;
            }
            if (!editObject.isClicked && explanation.text.Equals("To end, click on the V"))
            {
                explanation.enabled = false;
            }
        }

    }

    void changeTheFlagDragToTrue()
    {
        flagStartCheckDragging = true;
    }


    void DisableExplanation()
    {
        explanation.enabled = false;
    }

}
