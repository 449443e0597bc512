// The start program: it does the engine's part for the game. It builds each scene's plainest objects
// in code (missing art and sound are blank placeholders), loads Title and plays frames from input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static TextWriter output;
    static GameObject spellCircle;
    static GameObject damageArea;
    static GameObject ghoulPrefab;

    public static void Main()
    {
        Begin(Console.Out);
        string line;
        // Reading stops once a frame sets Engine.quit, so later lines are never played.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Play(line);
        }
    }

    /// <summary>
    /// Makes the prefabs, registers the scenes, loads Title and runs its first frame.
    /// </summary>
    public static void Begin(TextWriter writer)
    {
        // Float parsing and the "0.00" formats then always use a dot, so input such as "1.5" and
        // the printed coordinates do not depend on the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        output = writer;
        Engine.Reset(writer);
        MakePrefabs();
        Engine.Register("Title", BuildTitle);
        Engine.Register("Arena", BuildArena);
        Engine.Load("Title");
        // Title's first frame runs before any input is read, with the mouse at the screen's corner
        // (0, 0) and no keys held.
        Engine.Frame(Vector3.zero, new KeyCode[0]);
    }

    /// <summary>
    /// Plays one line of input: "FRAMES X Y [KEY ...]" holds the mouse at screen pixel (X, Y) and
    /// the named keys and buttons for that many frames; "show" prints the scene.
    /// </summary>
    public static void Play(string line)
    {
        // Repeated spaces give no empty words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with "#" are skipped.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        if (words.Length == 1 && words[0] == "show")
        {
            Show();
            return;
        }
        // Key names must match KeyCode names exactly, case included. A frame count of zero or less
        // passes this check but plays nothing.
        if (words.Length < 3 || !int.TryParse(words[0], out int frames) || !float.TryParse(words[1], out float x)
            || !float.TryParse(words[2], out float y) || !words.Skip(3).All(Enum.GetNames<KeyCode>().Contains))
        {
            output.WriteLine("bad input: " + line);
            output.Flush();
            return;
        }
        KeyCode[] keys = words.Skip(3).Select(Enum.Parse<KeyCode>).ToArray();
        // Frames left over when quit is set are dropped.
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            Engine.Frame(new Vector3(x, y, 0), keys);
        }
    }

    static void Show()
    {
        output.WriteLine($"show frame={Engine.frame} timeScale={Time.timeScale:0.###} wave={Game.currentWave} won={Game.won}");
        foreach (GameObject go in Engine.Scene())
        {
            string line = $"{go.name} ({go.transform.position.x:0.00}, {go.transform.position.y:0.00})";
            // A negative x scale is how a sprite faces the other way.
            if (go.transform.localScale.x < 0)
            {
                line += " flipped";
            }
            if (go.GetComponent<Animator>() is Animator animator)
            {
                line += " anim=" + animator.GetInteger("AnimState");
            }
            if (go.GetComponent<Health>() is Health health)
            {
                line += " health=" + health.HealthRemaining;
            }
            if (go.GetComponent<Image>() is Image image)
            {
                line += $" fill={image.fillAmount:0.###}";
            }
            if (go.GetComponent<Text>() is Text text)
            {
                // Newlines are escaped so each object keeps to one output line, which callers
                // split on.
                line += " text=\"" + text.text.Replace("\n", "\\n") + "\"";
            }
            output.WriteLine(line);
        }
        output.Flush();
    }

    static void MakePrefabs()
    {
        // The arena ghoul copies this one.
        ghoulPrefab = MakeGhoul<Health>(Engine.Prefab(new GameObject("Ghoul")));

        damageArea = Engine.Prefab(new GameObject("DamageArea"));
        // Radius 2 is in world units.
        damageArea.AddComponent<CircleCollider2D>().radius = 2;
        damageArea.AddComponent<AudioSource>();
        damageArea.AddComponent<DamageDealingController>().fireSound = Clip("fire", 1);

        spellCircle = Engine.Prefab(new GameObject("SpellCircle"));
        spellCircle.AddComponent<CalculateTotalScoreController>();
        spellCircle.AddComponent<CircleEffectController>().damageAreaPrefab = damageArea;
        // The ring that the player traces, 4 world units across.
        Child(spellCircle, "Sprite_TargetCircle").AddComponent<SpriteRenderer>().sprite = MakeSprite(1024, 256, distance => distance >= 380 && distance <= 420);
        // The ring is opaque 380 to 420 pixels from the centre, about 1.48 to 1.64 units at 256
        // pixels a unit. The drawing surface starts clear and must stay the ring's 1024-pixel
        // size, or a cast logs an error and does nothing.
        GameObject surface = Child(spellCircle, "Sprite_DrawingSurface");
        surface.AddComponent<SpriteRenderer>().sprite = MakeSprite(1024, 256, distance => false);
        // The brush is a fully opaque 8-pixel square.
        surface.AddComponent<DrawOnTextureController>().drawBrush = MakeSprite(8, 100, distance => true);
    }

    static void BuildTitle()
    {
        // At z -10 the camera sits in front of the scene. Camera.main finds it by the MainCamera
        // tag.
        GameObject camera = Make("Main Camera", 0, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<PreventDestroy>();

        GameObject canvas = Make("Canvas", 0, 0, "Untagged");
        canvas.AddComponent<PreventDestroy>();
        Text bigText = Child(canvas, "BigText").AddComponent<Text>();
        Text littleText = Child(canvas, "LittleText").AddComponent<Text>();
        Text instructions = Child(canvas, "Instructions").AddComponent<Text>();
        GameObject healthBar = Child(canvas, "HealthBar");
        healthBar.AddComponent<Image>();
        healthBar.AddComponent<HealthDisplay>();
        healthBar.SetActive(false);

        GameObject player = Make("Player", 0, 0, "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>().radius = 0.5f;
        player.AddComponent<PlayerHealth>();
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.damageSound = Clip("damage", 1);
        controller.dieSound = Clip("die", 1);
        controller.dodgeSound = Clip("dodge", 1);
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        player.AddComponent<PreventDestroy>();
        player.SetActive(false);

        GameObject gameObject = Make("GameController", 0, 0, "Untagged");
        gameObject.AddComponent<AudioSource>();
        GameController game = gameObject.AddComponent<GameController>();
        game.goodEndings = new[] { "The ghouls are gone, and the night is quiet again.", "Your spells held. The dawn is yours." };
        game.badEndings = new[] { "The ghouls feast tonight.", "Your last spell fades, and the dark closes in." };
        game.bigText = bigText;
        game.littleText = littleText;
        game.instructions = instructions;
        // The title music is 30 seconds long, so it starts again after 1500 frames.
        game.title = Clip("title", 30);
        game.combat = Clip("combat", 30);
        game.boss = Clip("boss", 30);
        game.player = player;
        game.healthDisplay = healthBar;

        GameObject circleSpawner = Make("CircleSpawner", 0, 0, "Untagged");
        circleSpawner.AddComponent<AudioSource>().clip = Clip("draw", 1);
        circleSpawner.AddComponent<CircleSpawner>().circlePrefab = spellCircle;
        circleSpawner.AddComponent<PreventDestroy>();

        // At (3, 0) this ghoul is under screen pixel x 580, since 400 + 3 × 60 = 580. Killing it
        // starts the game.
        MakeGhoul<TitleScreenGhoulHealth>(Make("Ghoul", 3, 0, "Enemy"));
    }

    static void BuildArena()
    {
        GameObject manager = new GameObject("EnemySpawnManager");
        manager.AddComponent<EnemySpawnManager>().enemyPrefab = ghoulPrefab;
        // One spawner goes in each quadrant, and the x and y signs tell them apart.
        foreach (Vector2 at in new[] { new Vector2(-6, 4), new Vector2(6, 4), new Vector2(-6, -4), new Vector2(6, -4) })
        {
            GameObject spawner = Child(manager, "Spawner");
            // The manager is at the origin, so this world position is also the local one.
            spawner.transform.position = at;
            spawner.AddComponent<SpawnController>();
        }
    }

    /// <summary>
    /// THealth picks the kind of health; new() is required because AddComponent needs it.
    /// </summary>
    static GameObject MakeGhoul<THealth>(GameObject ghoul) where THealth : Health, new()
    {
        ghoul.tag = "Enemy";
        ghoul.AddComponent<Rigidbody2D>();
        ghoul.AddComponent<CircleCollider2D>().radius = 0.5f;
        ghoul.AddComponent<THealth>();
        ghoul.AddComponent<Ghoul>();
        return ghoul;
    }

    static GameObject Make(string name, float x, float y, string tag)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // The child's local position stays zero, so it sits on its parent.
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// A square sprite, white where opaque(distance of the pixel from the centre) holds, else clear.
    /// </summary>
    static Sprite MakeSprite(int size, float pixelsPerUnit, Func<float, bool> opaque)
    {
        Color[] pixels = new Color[size * size];
        for (int i = 0; i < pixels.Length; i++)
        {
            // Distances are measured from pixel centres. For size 8, pixel 0 has dx = dy = -3.5.
            float dx = i % size + 0.5f - size / 2f, dy = i / size + 0.5f - size / 2f;
            pixels[i] = opaque(MathF.Sqrt(dx * dx + dy * dy)) ? Color.white : Color.clear;
        }
        Texture2D texture = new Texture2D(size, size);
        texture.SetPixels(pixels);
        // The pivot is the centre, so the sprite is centred on its object.
        return Sprite.Create(texture, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f), pixelsPerUnit);
    }

    /// <summary>
    /// Mono at 44100 Hz, so the clip's length is exactly the given number of seconds.
    /// </summary>
    static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, seconds * 44100, 1, 44100, false);
}
