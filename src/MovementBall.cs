/*
 * Drives the ball: when it is nearly at rest and moves remain, a mouse or touch press starts an
 * aim, dragging rotates the ball and lights up to five aim markers by pull length, and release
 * applies a force opposite the drag and spends a move. Input is read in Update and turned into
 * flags that FixedUpdate acts on, so the force is added in the physics step. Update also freezes
 * and restores the body around GameManger.isPause, slows the ball after a shot, and calls
 * gameManger.gameOver once it rests with no moves left and not in the hole.
 */
using UnityEngine;
using TMPro;

public class MovementBall : MonoBehaviour
{

    public GameManger gameManger;
    // ball 
    public Rigidbody2D RbBall;
    public Transform tranBall;

    // balls image
    public GameObject[] balls = new GameObject[5];
    public SpriteRenderer[] spriteRendererBalls = new SpriteRenderer[5];

    // moves 
    public int moves;
    public TextMeshProUGUI movesText;
    public Animator MoveDisplayAnim;

    // touch parameters
    Vector2 TouchStartPosition, TouchEndPosition;
    bool TouchReleaseFlag, TouchDragFlag;
    bool didClick;
    public Color colorBalls;
    public GameObject fingerTouch;

    // sound
    public AudioSource ball_shooting_sound;

    bool startLevel;

    /// <summary>
    /// Hold the ball's motion while paused so Update can give it back on resume; flagPause makes
    /// the save happen only once per pause.
    /// </summary>
    Vector2 saveVelocity;
    float saveAngularVelocity;

    bool flagPause;

    /// <summary>
    /// Set by a shot and cleared when the ball next comes to rest; while set, the low-speed drag
    /// ramp runs and the rest handling (vibration, hiding StopHand) is still pending.
    /// </summary>
    bool flagVibrate;

    public GameObject StopHand;

    private void Awake()
    {
        Application.targetFrameRate = 60;
    }

    // Start is called before the first frame update
    void Start()
    {
        if(MenuManger.PlayerBall != null){
            for(int i = 0; i < spriteRendererBalls.Length; i++){
                spriteRendererBalls[i].sprite = MenuManger.PlayerBall;
            }
        }

        // Until StartLevel runs 0.2 s later, the rest check in Update is skipped, so no aiming
        // input is read.
        Invoke("StartLevel", 0.2f);

        if (PlayerPrefs.GetString("sound", "true").Equals("false")){
            ball_shooting_sound.mute = true;
        }
    }
    void StartLevel(){
        startLevel = true;
    }

    // Update is called once per frame
    void Update()
    {
        // After a shot, once speed drops below about 15.8 (squared 250), drag grows by 0.08 each
        // frame; at 60 fps that is about 4.8 per second on top of the 1.2 set at the shot, so the
        // ball settles instead of creeping.
        if(RbBall.velocity.sqrMagnitude < 250 && flagVibrate && !GameManger.isPause){
            RbBall.drag += 0.08f;
        }

        // Pausing zeroes the velocity and makes the body kinematic; resuming restores the saved
        // values, so a shot carries on as before the pause.
        if(GameManger.isPause && !flagPause){
            saveVelocity = RbBall.velocity;
            saveAngularVelocity = RbBall.angularVelocity;
            RbBall.velocity = Vector2.zero;
            RbBall.angularVelocity = 0f;
            RbBall.isKinematic = true;
            flagPause = true;   
        }else if(flagPause && !GameManger.isPause){
            RbBall.isKinematic = false;
            RbBall.velocity = saveVelocity;
            RbBall.angularVelocity = saveAngularVelocity;
            flagPause = false;
        }

        // has the ball stopped moving
        if (RbBall.velocity.sqrMagnitude < 0.2f && moves > 0 && startLevel){
            RbBall.angularVelocity = 0.7f;
            if(flagVibrate && !GameManger.isCompleteLevel && !GameManger.isPause){

                if (PlayerPrefs.GetString("vibration", "true").Equals("true")){
                    Vibration.Vibrate(300);
                }
                flagVibrate = false;
                StopHand.SetActive(false);
            }
            input();
        }

        // With no moves left, a resting ball that is not in the hole ends the game; this check
        // runs again every frame while those conditions hold.
        if(RbBall.velocity.sqrMagnitude < 0.2 && moves == 0 && !gameManger.isBall_in_hole && !flagPause){
            gameManger.gameOver();
        }

        movesText.text = "Moves: " + moves;
    }
    private void FixedUpdate() {
        if(!gameManger.panel_completeLevel.activeSelf && !gameManger.panel_pause.activeSelf){
            // Update only sets these flags; the drag runs before the release here, so a release in
            // the same step uses the latest aim and distance.
            if(TouchDragFlag){
                TouchDrag();
            }
            if(TouchReleaseFlag){
                TouchRelease();
            }
        }
    }
    void input(){

        // While either panel is open, any gesture in progress is dropped, so a press that began
        // before the panel opened cannot fire on release.
        if(!gameManger.panel_completeLevel.activeSelf && !gameManger.panel_pause.activeSelf){
            // click on screen
            if (Input.GetMouseButtonDown(0))
            {
                TouchStart();
            }

            // drag on screen
            if (Input.GetMouseButton(0) && didClick)
            {
                TouchDragFlag = true;
            }

            // Release on screen
            if (Input.GetMouseButtonUp(0) && didClick)
            {
                TouchReleaseFlag = true;
            }
        }else{
            fingerTouch.SetActive(false);
            TouchReleaseFlag = false;
            TouchDragFlag = false;
            didClick = false;
        }
    }

    void TouchStart()
    {
        // No aim starts while editObject.isClicked is true; without didClick set here, later drag
        // and release input is ignored.
        if(!editObject.isClicked){
            tranBall.rotation = Quaternion.Euler(1f, 1f, 1f);
            TouchStartPosition = Input.mousePosition;
            fingerTouch.transform.position = GetWorldPositionOnPlane(Input.mousePosition, -2f);
            fingerTouch.SetActive(true);
            didClick = true;
        }
    }
    void TouchDrag()
    {
        TouchEndPosition = Input.mousePosition;

        // The vector runs from the current touch back to the start, so the aim points opposite the
        // drag. Example: dragging 100 px left gives (100, 0), Atan2 gives 90, and rotating by -90
        // turns the ball's up axis to +X, aiming right.
        float differenceY = TouchStartPosition.y - (TouchEndPosition.y);
        float differenceX = TouchStartPosition.x - (TouchEndPosition.x);

        float Angle = Mathf.Atan2(differenceX, differenceY) * Mathf.Rad2Deg;

        // rotate ball projection
        if (spriteRendererBalls[0].gameObject.activeSelf){
            tranBall.rotation = Quaternion.Euler(0f, 0f, -Angle);
        }
        changeDistanceBalls(Mathf.Sqrt(Mathf.Pow(differenceY, 2) + Mathf.Pow(differenceX, 2)));
    }
    void TouchRelease()
    {
        TouchEndPosition = Input.mousePosition;
        float distanceX = TouchStartPosition.x - TouchEndPosition.x;
        float distanceY = TouchStartPosition.y - TouchEndPosition.y;
        // Force is 11 times the pull in pixels; in FixedUpdate Time.deltaTime equals the fixed
        // step, so with a 0.02 step a 100 px pull gives 1100 × 0.02 × 125 = 2750.
        var force = new Vector2(5 * distanceX, 5 * distanceY) * 2.2f;
        
        // A shot fires only if the last drag reached more than 50 px (aim ball 0 shown and white);
        // a shorter pull just cancels and costs no move.
        if(spriteRendererBalls[0].gameObject.activeSelf && spriteRendererBalls[0].color == Color.white){
            RbBall.AddForce(force * Time.deltaTime * 125f, ForceMode2D.Force);
            RbBall.drag = 1.2f;
            RbBall.angularVelocity = 1f;
            ball_shooting_sound.Play();
            moves--;
            flagVibrate = true;
            MoveDisplayAnim.Rebind();
            StopHand.SetActive(true);
        }
        
        setBallsActive(false);

        fingerTouch.SetActive(false);

        TouchReleaseFlag = false;
        TouchDragFlag = false;
        didClick = false;
    }
    void setBallsActive(bool flag){
        for(int i = 0; i < balls.Length; i++){
            balls[i].SetActive(flag);
        }
    }
    /// <summary>
    /// Lights aim balls by pull length in pixels: ball 0 above 50, 1 above 250, 2 above 400, 3
    /// above 800, 4 above 1400. For example, 500 whitens balls 0 to 2 and tints 3 and 4 with
    /// colorBalls; at 50 or less every ball is hidden.
    /// </summary>
    void changeDistanceBalls(float d){
        if(d>50){
            setBallsActive(true);
            spriteRendererBalls[0].color = Color.white;
        }else{
            spriteRendererBalls[0].color = colorBalls;
            setBallsActive(false);
        }
        if(d>250){
            spriteRendererBalls[1].color = Color.white;
        }else{
            spriteRendererBalls[1].color = colorBalls;
        }
        if (d > 400)
        {
            spriteRendererBalls[2].color = Color.white;
        }
        else
        {
            spriteRendererBalls[2].color = colorBalls;
        }

        if (d > 800)
        {
            spriteRendererBalls[3].color = Color.white;
        }
        else
        {
            spriteRendererBalls[3].color = colorBalls;
        }
        if (d > 1400)
        {
            spriteRendererBalls[4].color = Color.white;
        }
        else
        {
            spriteRendererBalls[4].color = colorBalls;
        }
    }
    /// <summary>
    /// Casts a ray from the main camera through the screen point and returns where it meets the
    /// plane at the given z; this places the finger marker at z = -2.
    /// </summary>
    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }
}
