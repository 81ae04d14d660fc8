/*
 * Rotates a turret transform by speedAround degrees each frame once a 1.1 second start delay has
 * passed, and holds still while the game is paused, over or complete. CheckDegree adds up the
 * angle turned and flips the sign of the speed at the bounds, so the turret sweeps between 0 and
 * degree. A degree of 360 or more leaves it spinning one way.
 */
using UnityEngine;

public class Movement_turret : MonoBehaviour {
    //the laser
    public Transform Tr_turret;
    //does it move around
    public bool isAround;
    //degree of rotation
    public float degree;
    //and its speed
    public float speedAround;

    private bool start;
    /// <summary>
    /// Sum of every speedAround value added so far, giving the sweep angle from the start.
    /// </summary>
    private float currentDegree = 0;
    /// <summary>
    /// True while moving from 0 toward degree, false while returning.
    /// </summary>
    private bool flagSpeedAround = true;



    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void Start()
    {
        start = false;
        Invoke("StartSceneWithDelay", 1.1f);

    }

    // Update is called once per frame
    void Update () {
        if(start && GameManger.isPause == false)
        { 
            RotateTurret();
            CheckDegree();
        }
    
    }

    /// <summary>
    /// rotate turret with every update. only if laser is still alive.
    /// </summary>
    void RotateTurret()
    {
        if (isAround && Movement_Laser.flagGameOver == false && GameManger.isCompleteLevel == false && GameManger.isPause == false)
            Tr_turret.Rotate(new Vector3(0, 0, speedAround));


    }
    
    void CheckDegree()
    {
        if (degree < 360)
        {
            currentDegree += speedAround;
            if (degree < 0)
            {
                if (currentDegree <= degree && flagSpeedAround == true)
                {
                    flagSpeedAround = !flagSpeedAround;
                    speedAround = -speedAround;
                }
                if (currentDegree >= 0 && flagSpeedAround == false)
                {
                    flagSpeedAround = !flagSpeedAround;
                    speedAround = -speedAround;
                }
            }
            else
            {
                // With degree 90 and speed 2, currentDegree reaches 90 after 45 frames and speed
                // becomes -2. It is back at 0 after 45 more frames, where speed flips to 2.
                if (currentDegree >= degree && flagSpeedAround == true)
                {
                    flagSpeedAround = !flagSpeedAround;
                    speedAround = -speedAround;
                }
                if (currentDegree <= 0 && flagSpeedAround == false)
                {
                    flagSpeedAround = !flagSpeedAround;
                    speedAround = -speedAround;
                }
            }
        }
    }


    void StartSceneWithDelay()
    {
        start = true;

    }

}
