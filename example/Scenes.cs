// The game's scenes as the player program builds them: each object with the game's own scripts
// on it, their fields wired and the buttons' click events set, as the Unity scenes would.
// Screen 1080 x 1920 px, 100 px a world unit, the world's middle at the screen's middle.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Scene names by build index; 131 is the finishing scene that follows the 130 level buttons,
    /// and an index missing here gets a made-up name in Build.
    /// </summary>
    static readonly Dictionary<int, string> names = new Dictionary<int, string>
    {
        [1] = "level 1", [2] = "level 1 P", [3] = "level 1 PP", [4] = "level 2 P", [5] = "level 1 PPP", [6] = "level 1 PPPP", [131] = "FinishLevels"
    };
    /// <summary>
    /// Used both for locked level buttons and for the guide balls.
    /// </summary>
    static readonly Color grey = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// Program hands this to SceneManager as its builder. The returned name comes from the table,
    /// or "menu" for 0, or "level 7" for index 7. Every index other than 0 and 131 goes to Level,
    /// so levels above 6 get only the shared layout.
    /// </summary>
    public static string Build(int index)
    {
        if (index == 0) Menu();
        else if (index == 131)
        {
            var changer = Changer();
            Press("Home", null, () => changer.FadeToLevel(0));
            Explain("You have finished all the levels");
        }
        else Level(index);
        return names.TryGetValue(index, out string name) ? name : index == 0 ? "menu" : "level " + index;
    }

    /// <summary>
    /// The price rises by 2 a level and by 4 more for each full ten levels past level 1; for
    /// example level 1 costs 0, level 2 costs 2, level 11 costs 2 * 10 + 4 * 1 = 24, and level 21
    /// costs 40 + 8 = 48.
    /// </summary>
    public static int Price(int level) { return 2 * (level - 1) + 4 * ((level - 1) / 10); }

    /// <summary>
    /// The parent is set before the local position and rotation, so x, y, z and the z-axis angle in
    /// degrees are relative to the parent, or are world values when the parent is null.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, float angle = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        go.transform.localRotation = Quaternion.Euler(0, 0, angle);
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Each call makes a new Sprite; only its name is ever read, for example by the show command.
    /// </summary>
    static Sprite Art(string name) { return new Sprite(name); }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var t = Make(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent, string sprite)
    {
        var image = Make(name, parent).AddComponent<Image>();
        image.sprite = Art(sprite);
        return image;
    }

    /// <summary>
    /// Every button is an Image with the "button" sprite plus a Button. Listeners are added in the
    /// given order, so a click sound passed first plays before the action.
    /// </summary>
    static Button Press(string name, Transform parent, params Action[] calls)
    {
        var button = Picture(name, parent, "button").gameObject.AddComponent<Button>();
        foreach (var call in calls) button.onClick.AddListener(call);
        return button;
    }

    /// <summary>
    /// Sounds are root objects named for what they play, since AudioSource.Play prints that name.
    /// </summary>
    static AudioSource Sound(string name) { return Make(name).AddComponent<AudioSource>(); }

    static SpriteRenderer Thing(string name, Transform parent, float x, float y, string sprite, float angle = 0, float z = 0)
    {
        var renderer = Make(name, parent, x, y, z, angle).AddComponent<SpriteRenderer>();
        renderer.sprite = Art(sprite);
        return renderer;
    }

    /// <summary>
    /// Only box and circle colliders take the sizes: w and h for a box, w alone as a circle's
    /// radius. A tag, when given, goes on the component's object.
    /// </summary>
    static T Shape<T>(Component c, float w, float h, bool trigger = false, string tag = null) where T : Collider2D, new()
    {
        var shape = c.gameObject.AddComponent<T>();
        shape.isTrigger = trigger;
        if (shape is BoxCollider2D box) box.size = new Vector2(w, h);
        if (shape is CircleCollider2D circle) circle.radius = w;
        if (tag != null) c.gameObject.tag = tag;
        return shape;
    }

    /// <summary>
    /// A wall is a root object with the "wall" sprite, a solid box collider and the "Wall" tag.
    /// </summary>
    static SpriteRenderer Wall(string name, float x, float y, float w, float h, float angle = 0)
    {
        var wall = Thing(name, null, x, y, "wall", angle);
        Shape<BoxCollider2D>(wall, w, h, false, "Wall");
        return wall;
    }

    /// <summary>
    /// SetTrigger("Fade_Out") starts a 0.5 s clip whose end sends OnFadeComplete to this object,
    /// about 30 frames later; Fade_In lasts as long but sends nothing.
    /// </summary>
    static LevelChanger Changer()
    {
        var go = Make("LevelChanger");
        var changer = go.AddComponent<LevelChanger>();
        changer.animator = go.AddComponent<Animator>();
        changer.animator.AddClip("Fade_Out", 0.5f, "OnFadeComplete");
        changer.animator.AddClip("Fade_In", 0.5f);
        return changer;
    }

    /// <summary>
    /// Builds a root "Explanation" with an animator, a hint arrow sprite and a child text holding
    /// the message.
    /// </summary>
    static void Explain(string text)
    {
        var go = Make("Explanation");
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>().sprite = Art("hint arrow");
        go.AddComponent<practice_explanationManger>().explanation = Text("ExplanationText", go.transform, text);
    }

    static GameObject LevelButtons(Transform parent, Action<int> clicked)
    {
        var content = Make("ContentLevels", parent);
        for (int i = 1; i <= 130; i++)
        {
            // The copy matters: a for loop shares one variable across iterations, so without it
            // every lambda would see 131 after the loop ends.
            int level = i;
            var button = Press("Level" + i, content.transform, () => clicked(level));
            button.image.color = grey;
            Text("Number", button.transform, "" + i);
            // Each button shows its number and price; for example Level11 shows 11 and 24.
            Text("Price", button.transform, "" + Price(i));
        }
        return content;
    }

    static void Menu()
    {
        var menu = Make("MenuManager").AddComponent<MenuManger>();
        menu.levelchanger = Changer();
        var music = Make("Music");
        // The music object holds both the keeper script and its source, and loop makes the show
        // command report it as music.
        music.AddComponent<DontDestroyAudio>().music = music.AddComponent<AudioSource>();
        music.GetComponent<AudioSource>().loop = true;
        menu.MenuAnim = Make("MenuAnim").AddComponent<Animator>();
        menu.sumDiamondsText = Text("SumDiamonds", null);
        menu.sumGoldText = Text("SumGold", null);
        menu.click_sound = Sound("click");
        menu.sound_purchaseDiamonds = Sound("purchase");
        menu.sound_Error = Sound("error");
        // Sprites cell0 to cell3 fill slots 0 to 3 of the menu's array.
        for (int i = 0; i < 4; i++) menu.countCollectedDiamonds[i] = Art("cell" + i);
        menu.closeLevel = grey;
        menu.openLevel = Color.white;
        Action click = menu.PlayClickSound;
        Press("Levels", null, click, () => menu.Panel("OpenLevelsPanel"));
        Press("Shop", null, click, () => menu.Panel("OpenShopPanel"));
        Press("Options", null, click, () => menu.Panel("OpenOptionsPanel"));

        // Panels start inactive, so their buttons are out of reach of the click command and of
        // show until the panel is opened.
        menu.panel_levels = Hidden(Make("LevelsPanel"));
        Press("CloseLevels", menu.panel_levels.transform, click, () => menu.Panel("CloseLevelsPanel"));
        menu.ContentLevels = LevelButtons(menu.panel_levels.transform, menu.levelClicked);

        menu.panel_shop = Hidden(Make("ShopPanel"));
        menu.panel_buySKINS = Hidden(Make("SkinDialog"));
        Press("CloseShop", menu.panel_shop.transform, click, () => menu.Panel("CloseShopPanel"));
        Picture("ShopBall", menu.panel_shop.transform, "ball").gameObject.AddComponent<PlayerBall>();
        // The skin dialog opens by SetActive directly, not through menu.Panel, and closes through
        // onBackPressed.
        Press("Skin", menu.panel_shop.transform, click, () => menu.panel_buySKINS.SetActive(true));
        Press("CloseSkin", menu.panel_buySKINS.transform, click, menu.onBackPressed);

        menu.panel_options = Hidden(Make("OptionsPanel"));
        var options = menu.panel_options.AddComponent<Options_panel>();
        Transform o = menu.panel_options.transform;
        options.click_sound = menu.click_sound;
        options.btn_sound = Press("Sound", o, click, options.sound_on_off).image;
        options.btn_music = Press("Music", o, click, options.music_on_off).image;
        options.btn_vibration = Press("Vibration", o, click, options.vibration_on_off).image;
        options.sound_on = Art("sound_on");
        options.sound_off = Art("sound_off");
        options.music_on = Art("music_on");
        options.music_off = Art("music_off");
        options.vibration_on = Art("vibration_on");
        options.vibration_off = Art("vibration_off");
        Press("RateUs", o, click, options.RateUs);
        Press("Email", o, click, options.SendEmail);
        Press("Share", o, options.ShareText);
        options.RemoveADS = Press("RemoveADS", o, click).gameObject;
        Press("CloseOptions", o, click, () => menu.Panel("CloseOptionsPanel"));

        menu.panel_notEnoughDiamonds = Hidden(Make("NotEnoughPanel"));
        Transform p = menu.panel_notEnoughDiamonds.transform;
        Text("TextSumTotalDiamonds", p);
        Text("TextSumTotalGold", p);
        Press("Back", p, click, menu.onBackPressed);
        var buy = Press("buyByGold", p, click, menu.buyDiamondsByGold);
        Text("price", buy.transform).gameObject.AddComponent<Animator>();
        Text("Missing", p);
        Text("Unlock", p);
    }

    static void Level(int n)
    {
        // Levels 4 and 6 use column x 2, level 5 uses -2 and all others 0; the hole, diamonds,
        // ball and stop hand share this column, so on level 5 the hole at (-2, 5) shows at
        // 340,1460.
        float x = n == 4 || n == 6 ? 2 : n == 5 ? -2 : 0;
        var gm = Make("GameManager").AddComponent<GameManger>();
        gm.levelchanger = Changer();
        gm.click_sound = Sound("click");
        gm.sound_purchaseDiamonds = Sound("purchase");
        gm.diamond = Art("diamond");
        // Each side wall's inner face is 5.9 - 0.5 = 5.4 units from the middle, on the screen's
        // edge; the top and bottom inner faces at ±8 sit at 1760 and 160 px.
        Wall("WallLeft", -5.9f, 0, 1, 17);
        Wall("WallRight", 5.9f, 0, 1, 17);
        Wall("WallTop", 0, 8.5f, 12, 1);
        Wall("WallBottom", 0, -8.5f, 12, 1);

        var hole = Thing("hole", null, x, 5, "hole");
        var goal = Shape<PolygonCollider2D>(hole, 1.2f, 1.2f, true);
        // The hole carries a polygon trigger for the goal and a child circle trigger of radius
        // 0.2.
        Shape<CircleCollider2D>(Make("IdentifyBall", hole.transform).transform, 0.2f, 0, true);
        // The three diamond triggers lie at y -1, 1 and 3, between the ball at -6 and the hole at
        // 5.
        for (int i = 0; i < 3; i++) Shape<CircleCollider2D>(Thing("Diamond" + (i + 1), null, x, i * 2 - 1, "diamond"), 0.25f, 0, true, "Diamond");

        var ball = Thing("ball", null, x, -6, "ball");
        var body = ball.gameObject.AddComponent<Rigidbody2D>();
        body.mass = 5;
        body.drag = 1.2f;
        Shape<CircleCollider2D>(ball, 0.25f, 0);
        var collision = ball.gameObject.AddComponent<Collision>();
        var movement = ball.gameObject.AddComponent<MovementBall>();
        // The ball's two scripts share one game manager, body and transform.
        collision.gameManger = movement.gameManger = gm;
        collision.RbBall = movement.RbBall = body;
        collision.tranBall = movement.tranBall = ball.transform;
        collision.spriteRendererBall = ball;
        collision.circleForGoal = goal;
        collision.Ball_In_Hole = Art("ball_in_hole");
        collision.diamond = gm.diamond;
        collision.ball_in_hole_sound = Sound("ball in hole");
        collision.wall_collision_sound = Sound("wall");
        collision.mi_sound = Sound("mi");
        collision.fa_sound = Sound("fa");
        collision.sol_sound = Sound("sol");
        for (int i = 0; i < 3; i++)
        {
            // The empty slots sit at x -1, 0 and 1, y 9, which is 1860 px, over the top wall.
            collision.empty_diamonds[i] = Thing("Slot" + (i + 1), null, i - 1, 9, "diamond_empty");
            collision.empty_diamonds[i].gameObject.AddComponent<Animator>();
        }
        for (int i = 0; i < 5; i++)
        {
            // The five hidden guides are children of the ball at 0.6 to 3.0 units above it, so
            // they move with it; both arrays hold the same objects.
            movement.spriteRendererBalls[i] = Thing("Guide" + (i + 1), ball.transform, 0, 0.6f * (i + 1), "guide ball");
            movement.balls[i] = Hidden(movement.spriteRendererBalls[i].gameObject);
        }
        movement.moves = 3;
        movement.movesText = Text("Moves", null);
        movement.MoveDisplayAnim = movement.movesText.gameObject.AddComponent<Animator>();
        movement.colorBalls = grey;
        movement.fingerTouch = Hidden(Thing("Finger", null, 0, 0, "finger").gameObject);
        movement.StopHand = Hidden(Thing("StopHand", null, x, -7.5f, "stop hand").gameObject);
        movement.ball_shooting_sound = Sound("shot");
        gm.ball = movement;

        Action click = gm.PlayClickSound;
        Press("Pause", null, click, gm.PauseGame);
        gm.panel_pause = Hidden(Make("PausePanel"));
        Transform pause = gm.panel_pause.transform;
        Text("LevelNumber", Make("Title", pause).transform);
        Press("Resume", pause, click, gm.ResumeLevel);
        Press("Again", pause, click, gm.Again_level);
        Press("Home", pause, click, gm.BackHome);
        Press("BuyMove", pause, click, gm.BuyOneMoveBuyGold);

        gm.panel_completeLevel = Hidden(Make("CompletePanel"));
        Transform complete = gm.panel_completeLevel.transform;
        gm.word = Text("Word", complete);
        Text("LevelNumber", Make("Title", complete).transform);
        for (int i = 0; i < 3; i++) gm.diamonds_Collected[i] = Picture("Collected" + (i + 1), complete, "diamond_empty");
        gm.Gold = Picture("Gold", complete, "gold");
        Press("Next", complete, click, gm.passToNextLevel);
        Press("Again", complete, click, gm.Again_level);
        Press("Home", complete, click, gm.BackHome);

        gm.panel_notEnoughDiamonds = Hidden(Make("NotEnoughPanel"));
        Transform p = gm.panel_notEnoughDiamonds.transform;
        Press("Back", p, click, gm.backButton);
        Text("TextSumTotalDiamonds", p);
        Text("TextSumTotalGold", p);
        Text("Missing", p);
        Text("price", Press("buyByGold", p, click, gm.buyDiamondsByGold).transform);
        Text("Unlock", p);
        var video = Press("buyByVideo", p, click, gm.buyDiamondsByVideo).transform;
        Text("VideoText", video);
        Picture("AdIcon", video, "video icon");
        // A hidden set of the 130 level buttons with a click that does nothing; being inactive, it
        // is never shown or clickable.
        gm.ContentLevels = LevelButtons(Hidden(Make("LevelData")).transform, level => { });

        // One hidden explosion is shared by every laser on levels 5 and 6.
        var explosion = Hidden(Thing("Explosion", null, 0, 0, "explosion").gameObject);
        if (n == 1)
        {
            var practice = Make("Practice").AddComponent<practiceLevelOne>();
            practice.RbBall = body;
            practice.practiceAnim = Thing("Hand", null, x + 1, -7, "hand").gameObject;
            practice.clickAnim = practice.practiceAnim.AddComponent<Animator>();
        }
        // Only levels 2 to 6 get obstacles and a hint: "Click on the pencil" on 2 and 3, the
        // obstacle warning on 4 to 6.
        if (n == 2) Springboard();
        if (n == 3) EditWalls();
        if (n == 4) MovingWalls(gm.click_sound);
        if (n == 5) Lasers(explosion);
        if (n == 6) Turrets(explosion);
        if (n >= 2 && n <= 6) Explain(n <= 3 ? "Click on the pencil" : "Watch out for the obstacles");
    }

    static editObject Pencil(Transform under, string name = "Pencil")
    {
        // At local z -3 under an object at z 0, the pencil is nearest the camera, so a press over
        // it picks the pencil before the object it edits.
        var pencil = Thing(name, under, 0, 0, "edit", 0, -3);
        Shape<BoxCollider2D>(pencil, 0.6f, 0.6f, true);
        var edit = pencil.gameObject.AddComponent<editObject>();
        edit.signToRevolve = Hidden(Thing("TurnSign", pencil.transform, 0, 0.6f, "turn sign").gameObject);
        return edit;
    }

    static void Springboard()
    {
        var board = Thing("Springboard", null, -3, -6, "springboard");
        var spring = board.gameObject.AddComponent<collision_springboard>();
        spring.boxCollider2D = Shape<BoxCollider2D>(board, 0.4f, 1.5f, false, "Springboard");
        spring.anim = board.gameObject.AddComponent<Animator>();
        spring.springboard_collision_sound = Sound("springboard");
        // The pencil is a child of the springboard and also points back to it.
        Pencil(board.transform).springboard = board.gameObject;
    }

    static void EditWalls()
    {
        // The only 3D collider in any scene: it covers 10.8 by 16 units, so the pointer lookup's
        // 3D raycast hits it almost anywhere, and at z 1 it loses to any 2D collider under the
        // pointer.
        Make("ground", null, 0, 0, 1).AddComponent<BoxCollider>().size = new Vector3(10.8f, 16, 1);
        var up = Pencil(Wall("EditWall", 3, 0, 2, 0.3f).transform);
        // The pencil's parent is the wall it edits.
        up.wall = up.transform.parent.gameObject;
        up.vertical = true;
        up.DirectionVertical = Hidden(Thing("ArrowVertical", up.transform, 0, 0, "arrow vertical", 90).gameObject);
        var side = Pencil(Wall("EditWall2", -3, 3, 2, 0.3f).transform, "Pencil2");
        side.wall = side.transform.parent.gameObject;
        side.horizontal = true;
        side.DirectionHorizontal = Hidden(Thing("ArrowHorizontal", side.transform, 0, 0, "arrow horizontal").gameObject);
    }

    static MovementWall Moving(string name, float x, float y, float w, float h)
    {
        var wall = Wall(name, x, y, w, h);
        var move = wall.gameObject.AddComponent<MovementWall>();
        move.tranWall = wall.transform;
        move.rbWall = wall.gameObject.AddComponent<Rigidbody2D>();
        // Kinematic, so the body is moved by the script rather than by forces.
        move.rbWall.isKinematic = true;
        return move;
    }

    static void MovingWalls(AudioSource click)
    {
        var across = Moving("WallH", -3, 2, 1.5f, 0.3f);
        across.Horizontal = across.flagRight = true;
        across.speedHorizontal = 0.5f;
        // StopWall stands on WallH's row at y 2, 3 units to the right of where WallH starts.
        Wall("StopWall", 0, 2, 0.3f, 1.5f);
        var upDown = Moving("WallV", -4.5f, -4, 0.3f, 1.5f);
        upDown.Vertical = upDown.flagUp = true;
        upDown.speedVertical = 0.5f;
        // StopWall2 lies in WallV's column, 3 units above its start.
        Wall("StopWall2", -4.5f, -1, 1, 0.3f);
        var turning = Moving("WallTurn", -2.5f, -5.5f, 1.5f, 0.3f);
        turning.isAround = true;
        turning.speedAround = 2;
        Shape<BoxCollider2D>(Thing("Rough", null, 2, -4, "rough"), 2, 1, true, "Surface rough");
        // The tilted wall starts at 30 degrees and plays the game manager's click sound.
        var tilted = Wall("WallRotate", 4, 4, 1.5f, 0.3f, 30).gameObject.AddComponent<RotateSprite>();
        tilted.WallTransform = tilted.transform;
        tilted.click_sound = click;
    }

    static Movement_Laser Laser(string name, Transform parent, GameObject explosion, int distance)
    {
        // The laser gets its own child object under the emitter or turret, with its own line and
        // sounds.
        var go = Make(name, parent);
        var laser = go.AddComponent<Movement_Laser>();
        laser.line = go.AddComponent<LineRenderer>();
        laser.laser_sound = Sound("laser");
        laser.bubble_sound = Sound("bubble");
        laser.Explosion = explosion;
        laser.LaserOn = true;
        laser.distance = distance;
        return laser;
    }

    static void Lasers(GameObject explosion)
    {
        Laser("LaserA", Thing("EmitterA", null, 0.5f, 0, "emitter").transform, explosion, 20);
        // Mirror1 is on LaserA's row, 2.5 units to the right of its emitter.
        Shape<BoxCollider2D>(Thing("Mirror1", null, 3, 0, "mirror", 45), 0.5f, 0.5f, false, "ChangeLaserDirection");
        Shape<CircleCollider2D>(Thing("SpikeBall", null, 3, -5, "spike ball"), 0.3f, 0, false, "SpikeBall");
        var blink = Laser("LaserB", Thing("EmitterB", null, 4.5f, 1, "emitter", 90).transform, explosion, 20);
        blink.BlinkLaserOn = true;
        blink.TimeBlink = 1;
        // Mirror2 is in LaserB's column, 5 units above its emitter, which is turned 90 degrees.
        Shape<BoxCollider2D>(Thing("Mirror2", null, 4.5f, 6, "mirror", 135), 0.5f, 0.5f, false, "ChangeLaserDirection");
    }

    static void Turret(string name, float x, float y, float angle, float degree, float speed, GameObject explosion, int distance)
    {
        var turret = Thing(name, null, x, y, "turret", angle).gameObject.AddComponent<Movement_turret>();
        turret.Tr_turret = turret.transform;
        turret.isAround = true;
        turret.degree = degree;
        turret.speedAround = speed;
        Laser(name + "Laser", turret.transform, explosion, distance);
    }

    static void Turrets(GameObject explosion)
    {
        Turret("Turret", -3, 0, 90, 90, 1, explosion, 20);
        // The second turret sweeps a full 360 degrees at twice the first's speed, but its laser
        // distance is 1, not 20.
        Turret("Turret2", 4.5f, 7.3f, 0, 360, 2, explosion, 1);
        var group = Make("GridGroup");
        Shape<CircleCollider2D>(Thing("Spiral", group.transform, -4.8f, 0, "spiral"), 0.3f, 0, false, "Spiral");
        var grid = Thing("Grid", group.transform, 2, 5, "grid", 0, -1).gameObject.AddComponent<GridObject>();
        grid.GridAnim = grid.gameObject.AddComponent<Animator>();
        // The grid's animator starts disabled.
        grid.GridAnim.enabled = false;
        grid.UnlockGrid = Sound("unlock");
    }
}
