/*
 * Reacts to the trigger and collision events of its GameObject for one level. When a collider
 * named "IdentifyBall" overlaps it while GridObject.isGrid is false, the ball is shrunk, given the
 * in-hole sprite, pushed, and GameManger.Ball_In_Hole_Panel receives the count of diamonds
 * collected. Objects tagged "Diamond" are hidden, counted, and each new pickup plays its own tone
 * and fills one slot. Rough surfaces raise the ball's drag while it overlaps them, and hitting a
 * wall plays a sound and may vibrate. The static isBallInHole flag, reset in Start, lets the level
 * finish only once.
 */
using UnityEngine;

public class Collision : MonoBehaviour

{
	/// <summary>
	/// Both the Enter and Stay handlers test and set this flag, so the completion steps run once
	/// per level.
	/// </summary>
	public static bool isBallInHole = false;
	public GameManger gameManger;
	public Rigidbody2D RbBall;
	public Transform tranBall;
	
	public SpriteRenderer spriteRendererBall;
	
	public PolygonCollider2D circleForGoal;
	public Sprite Ball_In_Hole;
	public Sprite diamond;
	public AudioSource ball_in_hole_sound;
	public AudioSource wall_collision_sound;
	public AudioSource mi_sound;
	public AudioSource fa_sound;
	public AudioSource sol_sound;

	private int countDiamonds;
	public SpriteRenderer[] empty_diamonds = new SpriteRenderer[3];

	void Awake()
	{
        Application.targetFrameRate = 60;
    }

	// Start is called before the first frame update
	void Start()
    {
		// The ball skin chosen in the menu replaces the default sprites only when one has been
		// set.
		if (MenuManger.PlayerBall != null)
		{
			Ball_In_Hole = MenuManger.PlayerBall_in_hole;

			spriteRendererBall.sprite = MenuManger.PlayerBall;
		}
				
		isBallInHole = false;
		
		// Preferences are stored as the strings "true" and "false". A missing key reads as "true",
		// so sound stays on.
		if (PlayerPrefs.GetString("sound", "true").Equals("false"))
		{
			ball_in_hole_sound.mute = true;
			wall_collision_sound.mute = true;
			mi_sound.mute = true;
			fa_sound.mute = true;
			sol_sound.mute = true;
		}
		
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if ((collision.gameObject.name == "IdentifyBall")&&(!GridObject.isGrid) && (!isBallInHole))
		{
			isBallInHole = true;
			ball_in_hole_sound.Play();
			circleForGoal.isTrigger = false;
			tranBall.localScale = new Vector3(0.3f, 0.3f, 0.3f);
			spriteRendererBall.sprite = Ball_In_Hole;
			RbBall.AddForce(new Vector2(75f, 75f));
			gameManger.Ball_In_Hole_Panel(countDiamonds);
		}

		if (collision.gameObject.CompareTag("Diamond"))
		{
			collision.gameObject.SetActive(false);
			
			countDiamonds++;
			play_sound_collision_diamond();
			setDiamond_in_emptyDiamonds();
		}

	}

	void OnTriggerStay2D(Collider2D collision)
	{
		// This repeats the Enter check. A ball that is already inside while the grid still exists
		// completes the level once GridObject.OnDestroy clears isGrid.
		if ((collision.gameObject.name == "IdentifyBall")&&(!GridObject.isGrid) && (!isBallInHole))
		{
			isBallInHole = true;
			ball_in_hole_sound.Play();
			circleForGoal.isTrigger = false;
			tranBall.localScale = new Vector3(0.3f, 0.3f, 0.3f);
			spriteRendererBall.sprite = Ball_In_Hole;
			RbBall.AddForce(new Vector2(75f, 75f));
			gameManger.Ball_In_Hole_Panel(countDiamonds);
			
		}

		if (collision.gameObject.CompareTag("Surface rough"))
		{
			// The drag stays at 6.5 while the ball overlaps the rough surface. OnTriggerExit2D
			// puts it back to 1.2.
			RbBall.drag = 6.5f;
		}
	}

	void OnTriggerExit2D(Collider2D collision)
	{
		if (collision.gameObject.CompareTag("Surface rough"))
		{
			RbBall.drag = 1.2f;
		}
	}


	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.CompareTag("Wall"))
		{
			wall_collision_sound.Play();
			
			if (PlayerPrefs.GetString("vibration", "true").Equals("true"))
			{
				Vibration.Vibrate(10);
			}
		}
	}


	/// <summary>
	/// Only the slot for the new count changes, so slot 0 fills on the first pickup. A count above
	/// 3 changes nothing. Rebind restarts that slot's Animator.
	/// </summary>
	private void setDiamond_in_emptyDiamonds()
	{
		if (countDiamonds == 1)
		{
			empty_diamonds[0].sprite = diamond;

			empty_diamonds[0].GetComponent<Animator>().Rebind();
		}

		if (countDiamonds == 2)
		{
			empty_diamonds[1].sprite = diamond;

			empty_diamonds[1].GetComponent<Animator>().Rebind();
		}

		if (countDiamonds == 3)
		{
			empty_diamonds[2].sprite = diamond;

			empty_diamonds[2].GetComponent<Animator>().Rebind();
		}
	}

	/// <summary>
	/// The tone rises with the count: 1 plays mi, 2 plays fa and 3 plays sol.
	/// </summary>
	private void play_sound_collision_diamond()
	{
		switch (countDiamonds)
        {
			case 1:

				mi_sound.Play();

				break;

			case 2:

				fa_sound.Play();

				break;

			case 3:

				sol_sound.Play();

				break;
        }
	}
}
