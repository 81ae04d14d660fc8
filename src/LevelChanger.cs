/*
 * Starts a fade-out for a chosen scene index, and loads that scene when OnFadeComplete is called;
 * the index -999 fades without loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelChanger : MonoBehaviour
{
    public Animator animator;

    private int levelToLoad;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    //Function to the click event of a level
    public void FadeToLevel(int levelIndex)
    {
        // Kept so that the later OnFadeComplete call knows which scene to load.
        levelToLoad = levelIndex;

        animator.SetTrigger("Fade_Out");
    }

    public void OnFadeComplete()
    {
        if(levelToLoad!=-999)
            SceneManager.LoadScene(levelToLoad);
    }

    public void ResetTrigers()
    {
        animator.ResetTrigger("Fade_Out");
        animator.ResetTrigger("Fade_In");
    }



}
