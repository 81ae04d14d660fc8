/*
 * Lets the player tap an editable object to select it. While the mouse is held, the pointer
 * rotates a springboard or slides a wall along one axis. The static isClicked flag allows only one
 * selected object across all instances, and tapping the selected one again deselects it. Pausing
 * or completing the level deselects it on the next frame. The sprite switches between "Sprites/v"
 * when selected and "Sprites/edit" otherwise.
 */
using UnityEngine;

public class editObject : MonoBehaviour {
    private bool isSelected;
    public GameObject signToRevolve;
    public GameObject springboard;
    public GameObject wall;
    /// <summary>
    /// This flag is shared by every instance. While one object is selected, taps on the others are
    /// ignored.
    /// </summary>
    public static bool isClicked = false;

    public bool horizontal;
    public bool vertical;

    public GameObject DirectionHorizontal;
    public GameObject DirectionVertical;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    // Start is called before the first frame update
    void Start () {
        isSelected = false;
        isClicked = false;
    }

    // Update is called once per frame
    void Update () {

        // This runs before the input handling, so a pause or completion clears the selection
        // before any drag is applied that frame.
        if (GameManger.isPause || GameManger.isCompleteLevel)
        {
             if (DirectionHorizontal != null)
            {
                DirectionHorizontal.SetActive(false);
            }

            if (DirectionVertical != null)
            {
                DirectionVertical.SetActive(false);
            }

            this.transform.GetComponent<SpriteRenderer>().sprite = (Sprite) Resources.Load ("Sprites/edit", typeof (Sprite));
            signToRevolve.SetActive(false);
            isClicked= false;
            isSelected=false;
        }

        if (Input.GetMouseButton(0))
        {      
            if (isSelected == true)
            {
                if (springboard != null) {
                    // Both points are in screen pixels, so both axes have the same scale. The
                    // angle is offset by 80 degrees.
                    Vector2 screenPos = Camera.main.WorldToScreenPoint (transform.position);

                    Vector2 stickPos = Input.mousePosition;

                    float angle = AngleBetweenTwoPoints (screenPos, stickPos);

                    // For example, a pointer straight below the object on screen gives 90, so the
                    // springboard is set to 170 degrees.
                    springboard.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, angle + 80));
                }

                if (wall != null) {
                    Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
                    RaycastHit hit;

                    // Physics.Raycast hits only 3D colliders. A 3D collider named "ground" must
                    // lie within 100 units of the camera.
                    if ((Physics.Raycast (ray, out hit, 100)) && (hit.transform.gameObject.name == "ground")) {   

                        if (horizontal) {
                            
                            // Only x follows the pointer. The wall keeps its y and is placed at z
                            // = -1, the same plane the pointer is projected onto.
                            wall.transform.position = new Vector3 (GetWorldPositionOnPlane (Input.mousePosition, -1).x, wall.transform.position.y, -1);
                            
                            DirectionHorizontal.SetActive(true);
                            
                        }

                        if (vertical) {
                            
                            // Only y follows the pointer. The wall keeps its x and is placed at z
                            // = -1.
                            wall.transform.position = new Vector3 (wall.transform.position.x, GetWorldPositionOnPlane (Input.mousePosition, -1).y, -1);
                            
                            DirectionVertical.SetActive(true);
                        }

                    }
                }
            }
        }
    }

    void OnMouseDown()
    {
        clickOnObject();
    }

    private void clickOnObject () {
        // If this object is unselected while another is selected, neither branch runs and the tap
        // does nothing.
        if (isSelected == false && isClicked == false) {

            this.transform.GetComponent<SpriteRenderer>().sprite = (Sprite) Resources.Load ("Sprites/v", typeof (Sprite));
            signToRevolve.SetActive(true);
            isClicked = true;
            isSelected = true;
        } else if (isSelected == true && isClicked == true) {
            if (DirectionHorizontal != null)
            {
                DirectionHorizontal.SetActive(false);
            }

            if (DirectionVertical != null)
            {
                DirectionVertical.SetActive(false);
            }

            this.transform.GetComponent<SpriteRenderer>().sprite = (Sprite) Resources.Load ("Sprites/edit", typeof (Sprite));
            signToRevolve.SetActive(false);
            isClicked= false;
            isSelected=false;
        }
    }


    /// <summary>
    /// Intersects the pointer's camera ray with the plane at depth z. If the ray is parallel to the
    /// plane, Plane.Raycast leaves distance at 0, and the result is the ray's origin.
    /// </summary>
    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z) 
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane( Vector3.forward,new Vector3(0,0,z));
        float distance = 0;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    /// <summary>
    /// Returns the direction from b to a in degrees, between -180 and 180.
    /// </summary>
    private float AngleBetweenTwoPoints (Vector3 a, Vector3 b) {
        return Mathf.Atan2 (a.y - b.y, a.x - b.x) * Mathf.Rad2Deg;
    }
}
