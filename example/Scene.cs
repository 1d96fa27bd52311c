// The console host: it does Unity's part for the game's scripts. It builds the scene as a scene
// load would, turns typed commands into input and frames, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// The command forms in one line, which Program prints whenever Run throws a FormatException.
    /// </summary>
    public const string Commands = "commands: tap|click NAME, tap|click X Y, swipe left|right, key right|back, wait S, screen NAME, score N, level N";

    /// <summary>
    /// Unity's layer numbers for menu panels (5) and the game panel (8); a panel shows only while
    /// the camera's cullingMask has its layer's bit.
    /// </summary>
    private const int uiLayer = 5;
    private const int gameLayer = 8;

    /// <summary>
    /// Set by Build and read by every later command and View; the GUIManager in play.
    /// </summary>
    private static GUIManager gui;
    /// <summary>
    /// The panels in build order, which is the order View lists them in.
    /// </summary>
    private static readonly List<GameObject> panels = new List<GameObject>();
    /// <summary>
    /// Counts the pictures placed so far, so each new picture takes the next free place on the
    /// grid.
    /// </summary>
    private static int slot;

    /// <summary>
    /// Loads the scene and runs its first frame.
    /// </summary>
    public static void Load()
    {
        // Build runs inside LoadScene before any Awake, and AddComponent sends no Awake while it
        // runs, so every GUIManager field is filled when the scripts wake.
        Engine.LoadScene(Build);
        // The first frame gives each behaviour its Start and first Update before the first View is
        // printed.
        Engine.Step();
    }

    static void Build()
    {
        // An 800 by 480 screen fits the picture grid of eight columns 100 pixels apart and rows
        // from y 420 down.
        Screen.width = 800;
        Screen.height = 480;
        // Clearing these lets a second Load start from an empty list and the first grid place.
        panels.Clear();
        slot = 0;
        GameObject cam = new GameObject("Main Camera");
        cam.AddComponent<Skybox>();
        new GameObject("AdMob").AddComponent<MyAdMob>();
        gui = new GameObject("GUIManager").AddComponent<GUIManager>();
        gui.mainCamera = cam.AddComponent<Camera>();
        gui.mouseEnabled = true;
        // Masks of 32 (layer 5 only) and 288 (layers 5 and 8), so the game mask shows the menus as
        // well as the game panel.
        gui.guiLayer = new LayerMask { value = 1 << uiLayer };
        gui.gameLayer = new LayerMask { value = 1 << uiLayer | 1 << gameLayer };
        gui.fadeColor = new Color(0, 0, 0, 1);

        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        // One clip per enum name in declaration order, so musicClips[(int)sound] is the clip named
        // as that Sound, and that name is what AudioSource prints.
        audio.musicClips = Enum.GetNames(typeof(Sound)).Select(n => new AudioClip { name = n }).ToArray();
        audio.effectClips = Enum.GetNames(typeof(SoundEffect)).Select(n => new AudioClip { name = n }).ToArray();
        new GameObject("EnemyManager").AddComponent<EnemyManager>();
        new GameObject("GameManager").AddComponent<GameManager>();

        // Each panel and item name must be a public field of GUIManager, since Panel and Item look
        // them up by reflection.
        Panel("mainMenu", uiLayer, "play", "settings", "moreApps", "leaderboard", "charAnim");
        Panel("selectMenu", uiLayer, "SBack", "SPlay", "unlock1", "unlock2", "restoreButton", "descriptionText", "scrollBox");
        // The plane pictures are children of the scroll box rather than of the panel, so View
        // prints them right after the scroll box's place.
        Item(gui.scrollBox.gameObject, "fighterPlane");
        Item(gui.scrollBox.gameObject, "bomberPlane");
        Panel("settingsMenu", uiLayer, "sound", "soundFX", "setBack");
        // The only panel on the game layer, so it shows only while the camera's mask has bit 8.
        Panel("gameMenu", gameLayer, "pause", "fire", "missile", "changePlaneInGame", "missileCountText");
        Panel("planeAlert", uiLayer, "useButton", "unlock2Button", "textPrice", "textPlane", "textAlert");
        Panel("pauseMenu", uiLayer, "Resume", "Quit", "changePlane");
        Panel("overMenu", uiLayer, "main_menu", "play_again", "getMoreLives");
        Panel("congratsMenu", uiLayer, "continueButton", "levelCounter");
        Panel("purchaseMenu", uiLayer, "yes", "no", "priceText", "planeText", "buyText");
        Panel("restorationMenu", uiLayer, "counter");

        // The backdrop is not in panels, so View never lists it.
        GameObject backdrop = new GameObject("fadeMenu");
        backdrop.AddComponent<GUITexture>();
        // The GUITexture goes on first because FadeTexture fades the picture it gets from
        // GetComponent; it starts disabled because its first Update starts the game.
        gui.fadeMenu = backdrop.AddComponent<FadeTexture>();
        gui.fadeMenu.enabled = false;

        foreach (string name in new[] { "bomber", "bomberLocked", "fighterUnlocked", "fighterLocked", "onImage", "offImage" })
        {
            // Each texture is named after its field, and that name is the label View prints after
            // "=".
            typeof(GUIManager).GetField(name).SetValue(gui, new Texture2D { name = name });
        }
        gui.soundFX.texture = gui.onImage;
        gui.congratsImages = Pictures("level1", "level2", "level3", "level4", "level5");
        gui.timerImages = Pictures("timer3", "timer2", "timer1");
        // charAnim is a CharacterAnimator that steps through these three pictures by Time.time.
        gui.charAnim.frames = Pictures("hero1", "hero2", "hero3");
    }

    static Texture[] Pictures(params string[] names)
    {
        return names.Select(n => new Texture2D { name = n }).ToArray();
    }

    /// <summary>
    /// A panel of the GUIManager field of that name, holding the items of those names; only the
    /// main menu is active.
    /// </summary>
    static void Panel(string name, int layer, params string[] items)
    {
        GameObject panel = new GameObject(name);
        panel.layer = layer;
        // Only mainMenu starts active; every other panel stays hidden until something calls
        // SetActive on it.
        panel.SetActive(name == "mainMenu");
        typeof(GUIManager).GetField(name).SetValue(gui, panel);
        panels.Add(panel);
        foreach (string item in items)
        {
            // Items become children of the panel, so hiding the panel hides them in Point and
            // View.
            Item(panel, item);
        }
    }

    /// <summary>
    /// An object for the GUIManager field of that name: a text, a transform, or a picture in the
    /// next place on the screen (eight a row), so that no two pictures overlap.
    /// </summary>
    static void Item(GameObject parent, string name)
    {
        GameObject item = new GameObject(name);
        item.transform.parent = parent.transform;
        FieldInfo field = typeof(GUIManager).GetField(name);
        // The field's type picks the object: a bare transform, a text, or a picture; only pictures
        // take a grid place.
        if (field.FieldType == typeof(Transform))
        {
            field.SetValue(gui, item.transform);
        }
        else if (field.FieldType == typeof(GUIText))
        {
            field.SetValue(gui, item.AddComponent<GUIText>());
        }
        else
        {
            GUITexture picture = item.AddComponent<GUITexture>();
            // Place slot % 8 across and slot / 8 down; slot 0 gives (10, 420, 80, 40) with centre
            // (50, 440), and slot 9 gives (110, 360) with centre (150, 380).
            picture.pixelInset = new Rect(10 + slot % 8 * 100, 420 - slot / 8 * 60, 80, 40);
            slot++;
            // Any field type other than GUITexture gets a CharacterAnimator, which still has the
            // picture just added to set.
            field.SetValue(gui, field.FieldType == typeof(GUITexture) ? picture : (object)item.AddComponent<CharacterAnimator>());
        }
    }

    /// <summary>
    /// Runs one command. Bad words throw FormatException or ArgumentException.
    /// </summary>
    public static void Run(string line)
    {
        // Repeated spaces are dropped, and a blank line does nothing, though Program still prints
        // the screen.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return;
        }
        // Every command takes at least one word after its name, so a lone word ends in the command
        // list.
        if (w.Length < 2)
        {
            throw new FormatException();
        }
        switch (w[0])
        {
            case "tap":
                // A tap is two frames, Began then Ended at the same point; each Touch call steps
                // one frame.
                Vector2 p = Point(w);
                Touch(TouchPhase.Began, p, new Vector2(0, 0));
                Touch(TouchPhase.Ended, p, new Vector2(0, 0));
                break;
            case "click":
                // The release lasts one frame, since Step clears mouseUp at its end.
                Input.mousePosition = Point(w);
                Input.mouseUp = true;
                Engine.Step();
                break;
            case "swipe":
                // Left moves the finger by -1 and right by +1; any other word throws a
                // FormatException.
                Swipe(w[1] == "left" ? -1 : w[1] == "right" ? 1 : throw new FormatException());
                break;
            case "key":
                Input.keyUp = w[1] == "back" ? KeyCode.Escape : w[1] == "right" ? KeyCode.RightArrow : throw new FormatException();
                Engine.Step();
                break;
            case "wait":
                // Steps frames until S seconds are used up; wait 1 at 0.02 seconds a frame runs 50
                // frames, and the small margin stops float rounding from adding a 51st. The loop
                // stops early if the game quits, and a value of 0 or less runs no frame.
                for (float t = float.Parse(w[1]); t > 0.0001f && Engine.running; t -= Time.deltaTime)
                {
                    Engine.Step();
                }
                break;
            case "screen":
                // An unknown screen name makes Enum.Parse throw an ArgumentException, whose
                // message Program prints; no frame runs here.
                gui.currentUI = Enum.Parse<GUIManager.MainGUI>(w[1]);
                break;
            case "score":
                // Score and level are set directly, without a frame.
                GameManager.instance.score = long.Parse(w[1]);
                break;
            case "level":
                EnemyManager.instance.level = int.Parse(w[1]);
                break;
            default:
                throw new FormatException();
        }
    }

    /// <summary>
    /// The centre of the button that GUIManager's field NAME holds, if it is shown, or the point X Y.
    /// </summary>
    static Vector2 Point(string[] w)
    {
        // Three words name a point; two name a button.
        if (w.Length > 2)
        {
            return new Vector2(float.Parse(w[1]), float.Parse(w[2]));
        }
        // A name that is not a field, or not a GUITexture, comes out null.
        GUITexture button = typeof(GUIManager).GetField(w[1])?.GetValue(gui) as GUITexture;
        if (button == null)
        {
            throw new ArgumentException("no button " + w[1]);
        }
        Transform t = button.transform;
        // Climbs until the first inactive object or the root, so t is active only if the whole
        // chain is. For fire, the climb ends at gameMenu, whose layer 8 must be in the mask.
        while (t.parent != null && t.gameObject.activeSelf)
        {
            t = t.parent;
        }
        if (!button.enabled || !t.gameObject.activeSelf || (gui.mainCamera.cullingMask & 1 << t.gameObject.layer) == 0)
        {
            throw new ArgumentException(w[1] + " is not on the screen");
        }
        Rect r = button.pixelInset;
        // The centre of the rectangle; slot 0 gives (50, 440).
        return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
    }

    static void Touch(TouchPhase phase, Vector2 position, Vector2 delta)
    {
        // One finger with id 0 replaces this frame's touches; Step clears them after the frame.
        Input.touches = new[] { new Touch { fingerId = 0, phase = phase, position = position, deltaPosition = delta } };
        Engine.Step();
    }

    /// <summary>
    /// A finger drag of 300 pixels over ten frames, below the buttons, then the release.
    /// </summary>
    static void Swipe(int direction)
    {
        // Starts at x 550 going left or x 250 going right, so the drag ends at the other point.
        Vector2 p = new Vector2(400 - direction * 150, 100);
        Touch(TouchPhase.Began, p, new Vector2(0, 0));
        // Ten moves of 30 pixels each, so a swipe takes twelve frames with Began and Ended.
        for (int k = 0; k < 10; k++)
        {
            p.x += direction * 30;
            Touch(TouchPhase.Moved, p, new Vector2(direction * 30, 0));
        }
        Touch(TouchPhase.Ended, p, new Vector2(0, 0));
    }

    /// <summary>
    /// The screen as text: the current screen, then each active panel that the camera shows, with
    /// its visible pictures (name=picture@centre), texts and the scroll box's place, then the game in play.
    /// </summary>
    public static string View()
    {
        StringBuilder s = new StringBuilder("[" + gui.currentUI + "]");
        // Only panels that are active and on a layer the camera shows; the fade backdrop is never
        // among them.
        foreach (GameObject panel in panels.Where(p => p.activeSelf && (gui.mainCamera.cullingMask & 1 << p.layer) != 0))
        {
            s.Append("\n  " + panel.name + ":");
            Describe(panel.transform, s);
        }
        // A destroyed or missing player tests false, so the game line appears only while a plane
        // exists.
        if ((gui.mainCamera.cullingMask & 1 << gameLayer) != 0 && gui.player)
        {
            int bullets = 0, missiles = 0;
            // EnemyManager's children are the shots it spawned: any not named Bullet counts as a
            // missile.
            foreach (Transform shot in EnemyManager.instance.transform)
            {
                if (shot.gameObject.name == "Bullet")
                {
                    bullets++;
                }
                else
                {
                    missiles++;
                }
            }
            // A disabled player is the paused state that GameManager.PauseGame sets.
            s.Append("\n  in play: " + gui.player.gameObject.name + (gui.player.enabled ? "" : " (paused)") + ", " + bullets + " bullets, " + missiles + " missiles, score " + GameManager.instance.score + ", level " + EnemyManager.instance.level);
        }
        return s.ToString();
    }

    static void Describe(Transform parent, StringBuilder s)
    {
        foreach (Transform child in parent)
        {
            GameObject g = child.gameObject;
            GUITexture picture = g.GetComponent<GUITexture>();
            GUIText text = g.GetComponent<GUIText>();
            // Skipping here also skips the whole subtree, since the recursion below is never
            // reached.
            if (!g.activeSelf)
            {
                continue;
            }
            if (picture != null && picture.enabled)
            {
                Rect r = picture.pixelInset;
                // Prints name=texture@cx,cy, with (dim) when alpha is below 1; for example
                // play@50,440 when no texture is set.
                s.Append(" " + g.name + (picture.texture ? "=" + picture.texture.name : "") + (picture.color.a < 1 ? "(dim)" : "") + "@" + (r.x + r.width / 2) + "," + (r.y + r.height / 2));
            }
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            {
                s.Append(" " + g.name + " \"" + text.text + "\"");
            }
            if (child == gui.scrollBox)
            {
                // The scroll box's place, with two decimals.
                s.Append(" scrollBox x=" + child.position.x.ToString("0.00"));
            }
            // Depth first, so each child's entries follow its parent's.
            Describe(child, s);
        }
    }
}
