using UnityEngine;
using UnityEngine.SceneManagement;

public class Movement_Laser : MonoBehaviour
{
    //sounds
    public AudioSource laser_sound;
    public AudioSource bubble_sound;

    public LineRenderer line; // Laser Visual

    public GameObject Explosion;
	//is the laser on
    public bool LaserOn;
    public int distance; // maximum defined Laser length
    //does the laser blink
    public bool BlinkLaserOn;
	//if so how much time between the blink
    public float TimeBlink;

    public static bool flagGameOver = false;

    private bool flagBlink = false;
    private bool flagSpiralHit = false; // to know if spiral got hit
    private bool flagChangeDirection = false; // to know if the laser path is still being traced


    void Awake()

    {
        Application.targetFrameRate = 60;

    }

    void Start()
    {       
        line.enabled = false;
        line.SetPosition(0, transform.position);
        flagGameOver = false;
        flagSpiralHit = false;

        Invoke("StartSceneWithDelay",0.2f);

        if (PlayerPrefs.GetString("sound", "true").Equals("false"))
        {
            laser_sound.mute = true;
            bubble_sound.mute = true;
        }
    }


    /// <summary>
    /// A new trace starts only after the previous one has finished, and each trace rebuilds the
    /// path from two points.
    /// </summary>
    void FixedUpdate()
    {
        if(flagChangeDirection==false && !GameManger.isPause)
        {
            line.positionCount = 2;
            //base case start: 
            sendRaycast(transform.right, distance, 1);
        }
 
    }

    /// <summary>
    /// function is invoked after 0.2 seconds
    /// Laser is turn on. 
    /// If the trap has a blinking option it is invoked if need to be.
    /// </summary>
    private void StartSceneWithDelay()
    {
        line.enabled = LaserOn;
        laser_sound.Play();
        if (BlinkLaserOn)
            BlinkLaser();
      
    }
 
    /// <summary>
    /// recursive function that send raycast to the direction of the laser
    /// while drawing and updating its position.
    /// </summary>
    /// <param name="direction"></param>
    /// <param name="Distance"></param>
    /// <param name="k">number of position for the line //every time the laser change direction
    /// there is updates the position</param>
    private void sendRaycast(Vector2 direction, float Distance, int k)
    {
        
        // Tracing stops while paused or while the line is hidden during a blink, so no hits are
        // taken then.
        if (line.enabled && !GameManger.isPause)
        {
            flagChangeDirection = true;

            Ray2D ray = new Ray2D(line.GetPosition(k-1), direction);
            //check if any object hit the ray
            RaycastHit2D[] hits = Physics2D.RaycastAll(line.GetPosition(k - 1), direction, Distance);
           
            RaycastHit2D hit;
            hit = new RaycastHit2D();
            
            for (int i = 0; i < hits.Length; i++)
            {
                //base case 1 :
                //if hit different type of objects 
              
                if ((hits[i].transform != null && hits[i].collider.tag == "Wall")
                    || hits[i].collider.tag == "SpikeBall" || hits[i].collider.tag == "Springboard"
                    || hits[i].collider.tag == "Spiral" || hits[i].collider.tag == "ChangeLaserDirection")
                {
                    // Hits at distance zero are skipped, so a ray starting on a mirror does not
                    // stop on that same mirror.
                    if (hits[i].distance > 0)
                    {
                        hit = hits[i];

                        // The spiral animation plays only on the first hit in the scene.
                        if (hit.transform != null && hit.collider.tag == "Spiral" && flagSpiralHit == false)
                        {
                            //in case spriral got hit
                            hit.collider.transform.parent.GetChild(1).GetComponent<GridObject>().PlayAnim();
                            flagSpiralHit = true;
                        }
                        break;
                    }
                }

                //base case 2 :
                //if the ball in the laser.
                if (hits[i].transform != null && hits[i].collider.name == "ball" && Collision.isBallInHole==false)
                {
                    bubble_sound.Play();
                    flagGameOver = true;
                    //hide the ball
                    hits[i].collider.gameObject.SetActive(false);
                    //enable & set the boom animation
                    Explosion.transform.position = hits[i].transform.position;
                    Explosion.SetActive(true);
                    
                    
                    // The scene reloads after 0.7 seconds, giving the explosion time to play.
                    Invoke("gameOver", 0.7f);
                    break;
                }
                
            }

           

            if (hit.transform != null)
            {

                // Laser points sit at z = -2.
                line.SetPosition(k, new Vector3(hit.point.x, hit.point.y, -2f));
                //in case the laser get reflect on the mirror
                if (hit.collider.tag == "ChangeLaserDirection")
                {
                    float mirrorSign = 1;

                    // Under a parent rotated 90 or 270 degrees, the sign is flipped so each
                    // mirror's turn is reversed.
                    if(Mathf.Round(line.transform.parent.rotation.eulerAngles.z) == 90 || Mathf.Round(line.transform.parent.rotation.eulerAngles.z) == 270)
                    {
                        mirrorSign = -1; //will make the mirrors oposite
                    }

                    line.positionCount++;
                    
                    //the new ray direction will be depend on the mirror direction
                    if (hit.collider.transform.eulerAngles.z * mirrorSign > 90 * mirrorSign)
                    {
                        if (transform.right.x == direction.x && transform.right.y == direction.y)
                        {
                            sendRaycast(transform.up, Distance - hit.distance, k + 1);
                        }
                        else if (transform.up.x == direction.x && transform.up.y == direction.y)
                        {
                            sendRaycast(transform.right, Distance - hit.distance, k + 1);
                        }

                        else if (-transform.up.x == direction.x && -transform.up.y == direction.y)
                        {
                            sendRaycast(-transform.right, Distance - hit.distance, k + 1);
                        }

                        else
                        {
                            sendRaycast(-transform.up, Distance - hit.distance, k + 1);
                        }

                    }
                    else
                    {
                        if (transform.right.x == direction.x && transform.right.y == direction.y)
                        {
                            sendRaycast(-transform.up, Distance - hit.distance, k + 1);
                        }
                        else if (transform.up.x == direction.x && transform.up.y == direction.y)
                        {
                            sendRaycast(-transform.right, Distance - hit.distance, k + 1);
                        }
                        else if (-transform.up.x == direction.x && -transform.up.y == direction.y)
                        {
                            sendRaycast(transform.right, Distance - hit.distance, k + 1);
                        }
                        else
                        {
                            sendRaycast(transform.up, Distance - hit.distance, k + 1);
                        }


                    }

                }
                else
                {
                    flagChangeDirection = false;
                }
            }


            else
            {
                // With no blocking hit, the beam runs its full remaining length.
                line.SetPosition(k, new Vector3(ray.GetPoint(Distance).x, ray.GetPoint(Distance).y, -2f));
                flagChangeDirection = false;
            }

        }    
    }

    /// <summary>
    /// function make the laser blink recursively.
    /// </summary>
    private void BlinkLaser()
    {
        if (BlinkLaserOn == true)
        {
            // Each call toggles visibility and schedules itself again, and it stops once
            // BlinkLaserOn is false.
            line.enabled = flagBlink;
            flagBlink = !flagBlink;
            Invoke("BlinkLaser", TimeBlink);
        }
    }

    /// <summary>
    /// when the ball is hit by the laser.
    /// after the boom is finished level is reload.
    /// </summary>
    void gameOver()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
