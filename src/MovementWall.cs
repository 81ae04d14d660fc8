/*
 * Moves a wall by a fixed step along x and/or y on each physics tick and can also spin it, but
 * only while the level is neither complete nor paused. Direction is held in flagRight and flagUp,
 * and touching another object tagged Wall rewrites them so the two walls move apart. Motion goes
 * through the Transform, and rbWall is set to simulated on every running tick.
 */
using UnityEngine;

public class MovementWall : MonoBehaviour
{
    public float speedHorizontal, speedVertical;

    public bool Horizontal, Vertical, isAround;

    public float speedAround;

    public Transform tranWall;
    public Rigidbody2D rbWall;

    /// <summary>
    /// True means moving toward +x or +y; the starting direction comes from the Inspector and
    /// collisions rewrite it.
    /// </summary>
    public bool flagRight, flagUp;

    private void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void FixedUpdate()
    {
        if(!GameManger.isCompleteLevel && !GameManger.isPause){
            rbWall.simulated = true;
            if (Horizontal)
            {
                moveHorizontal();
            }
            if (Vertical)
            {
                moveVertical();
            }
            if (isAround)
            {
                // Turns the wall speedAround degrees about z on each tick.
                tranWall.Rotate(new Vector3(0, 0, speedAround));
            }
        }
        
    }

    void moveHorizontal(){
        // move from left to right 
        if (flagRight ){
            // Each tick moves a tenth of the speed: a speedHorizontal of 2 gives 0.2 units per
            // step.
            tranWall.position += new Vector3(speedHorizontal/10, 0, 0);
        }
        else
        {
        // move from right to left 
            tranWall.position -= new Vector3(speedHorizontal/10, 0, 0);
        }
    }

    void moveVertical(){
        // move from down to up 
        if (flagUp ){
            tranWall.position += new Vector3(0, speedVertical/10, 0);
        }
        else{
            tranWall.position -= new Vector3(0, speedVertical/10, 0);
        }
    }

    private void OnCollisionEnter2D (Collision2D collision){
        if(collision.gameObject.CompareTag("Wall")) // if collision to another wall
        {
            // The side is judged from centre positions: a wall whose x is greater than the other's
            // is on its right and now moves right, away from it; an equal x counts as left.
            if(Horizontal){
                if (checkCollidingSideRightOrLeft(collision).Equals("right")){
                    flagRight = true;
                }
                if (checkCollidingSideRightOrLeft(collision).Equals("left")){
                    flagRight = false;
                }
            }
            if (Vertical)
            {
                if (checkCollidingSideUpOrDown(collision).Equals("up"))
                {
                    flagUp = true;
                }
                if (checkCollidingSideUpOrDown(collision).Equals("down"))
                {
                    flagUp = false;
                }
            }
            
        }
    }

    string checkCollidingSideRightOrLeft(Collision2D collision)
    {
        if (transform.position.x > collision.transform.position.x){ // wall A is to the right of wall B
            return "right"; // will collided from right side  - change the direction 
        }
        else{
            return "left";
        }
    }
    string checkCollidingSideUpOrDown(Collision2D collision)
    {
        if (transform.position.y > collision.transform.position.y)
        { // wall A is to up wall B
            return "up"; // will collided from up side  - change the direction 
        }
        else
        {
            return "down";
        }
    }
}
