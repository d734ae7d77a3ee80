// The start: the host's part. It lays out each scene's objects in code, in build order, loads the
// loading screen, then runs the player loop and takes typed lines: wait SECONDS, call SCRIPT[#N] METHOD [ARG], show.
using System.Globalization;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Runs the start once, then takes one command per input line until input ends. A line that
    /// fails is reported and skipped, so one bad command never ends the run.
    /// </summary>
    public static void Main()
    {
        Start();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // A method reached through reflection in Call throws a TargetInvocationException
                // wrapping the real error, so the inner message is printed when there is one.
                Console.WriteLine($"can't take \"{line}\": {e.InnerException?.Message ?? e.Message}");
            }
        }
    }

    /// <summary>
    /// Clears the scene list first, so this can run again, as each test does. Build order gives
    /// index 0 Loading, 1 the menu and 2 to 51 the levels named "1" to "50". Load(0) builds the
    /// loading screen at once, before any frame runs.
    /// </summary>
    public static void Start()
    {
        Player.scenes.Clear();
        Player.scenes.Add(("Loading", Loading));
        Player.scenes.Add(("0.Menu", Menu));
        // For example, level i sits at index i + 1, so scene "7" is index 8.
        for (int i = 1; i <= 50; i++)
            Player.scenes.Add(("" + i, Level));
        Player.Load(0);
    }

    static void Loading()
    {
        // AddComponent has already run ManagerLoading's Awake before the bar is assigned, so the
        // bar is only set from Start on.
        new GameObject("ManagerLoading").AddComponent<ManagerLoading>().progressBar = new GameObject("ProgressBar").AddComponent<UISlider>();
    }

    static void Menu()
    {
        // As a prefab the button is kept out of Player.objects and gets no Awake or Start. Its
        // children, built with it as parent, inherit that. Only copies made from it join the
        // scene.
        var button = new GameObject("LevelButton", null, true);
        button.AddComponent<UISprite>().spriteName = "level";
        var item = button.AddComponent<ItemLevel>();
        item.lblNumber = new GameObject("Number", button).AddComponent<UILabel>();
        item.spriteLock = new GameObject("Lock", button);
        item.star1 = new GameObject("Star1", button);
        item.star2 = new GameObject("Star2", button);
        item.star3 = new GameObject("Star3", button);
        // Any colour other than white is what Show reports as greyed.
        item.colorLock = Color.grey;
        var menu = new GameObject("ManagerMenuLevel").AddComponent<ManagerMenuLevel>();
        menu.levelPrefab = button;
        menu.gridUI = new GameObject("Grid").AddComponent<UIGrid>();
    }

    static void Level()
    {
        // AudioPlayer.toggleBGM looks up the AudioSource on its own object, so both components
        // must sit on this panel.
        var panel = new GameObject("GameManagerPanel");
        panel.AddComponent<AudioSource>();
        panel.AddComponent<AudioPlayer>();
        var hud = new GameObject("HUD").AddComponent<GameManagerHUD>();
        hud.bgSprite = new GameObject("Background").AddComponent<SpriteRenderer>();
        // Sprites here carry only a name, which is all Describe prints for a SpriteRenderer.
        hud.listBg = new[] { new Sprite { name = "bg1" }, new Sprite { name = "bg2" }, new Sprite { name = "bg3" } };
        var options = new GameObject("OptionPanel");
        hud.hudDetails = new HUDDetails
        {
            lblScore = Label("Score"),
            lblMove = Label("Move"),
            lblTime = Label("Time"),
            lblLevel = Label("Level"),
            btnSetting = new GameObject("BtnSetting"),
            optionTweenPos = options.AddComponent<TweenPosition>(),
            optionTweenAlpha = options.AddComponent<TweenAlpha>(),
            spriteSound = Sprite(new GameObject("Sound", options), "fx-on"),
            spriteMusic = Sprite(new GameObject("Music", options), "music-on"),
        };
        // The panel is hidden after its components were awoken. While inactive, its tweens and the
        // Sound and Music children get no Start or Update, because Player only runs objects active
        // in the hierarchy.
        options.SetActive(false);
        hud.bonusWindow = new GameObject("BonusWindow");
        hud.gameOverWindow = new GameObject("GameOverWindow");
        var win = new GameObject("WinWindow");
        hud.winDetails = new GameWinDetails
        {
            gameWinWindow = win,
            star1 = new GameObject("Star1", win),
            star2 = new GameObject("Star2", win),
            star3 = new GameObject("Star3", win),
        };
    }

    static UILabel Label(string name) => new GameObject(name).AddComponent<UILabel>();

    static UISprite Sprite(GameObject o, string spriteName)
    {
        var sprite = o.AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>
    /// An empty line has no words[0] and throws, which Main reports like any other error.
    /// </summary>
    static void Command(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // Invariant culture makes "0.5" parse the same in every locale. Player.Run rounds
                // to whole frames of 1/64 s, so 0.5 gives 32 frames.
                Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "call":
                // With no ARG, words[3..] is an empty array, so every parameter takes its default.
                Call(words[1], words[2], words[3..]);
                break;
            case "show":
                Show();
                break;
            default:
                throw new ArgumentException("no such command");
        }
    }

    /// <summary>Calls a public method of the Nth (from 1) object of the scene holding the script, as
    /// a button or the game would; a missing argument takes its default.</summary>
    public static void Call(string script, string method, params string[] args)
    {
        // For example, "ItemLevel#3" picks the third ItemLevel and plain "ItemLevel" the first.
        var parts = script.Split('#');
        // The type name is resolved in the assembly holding the game scripts.
        var type = typeof(ItemLevel).Assembly.GetType(parts[0]) ?? throw new ArgumentException("no script " + parts[0]);
        // Searches in creation order, inactive objects included. An N past the count makes
        // ElementAt throw.
        var target = Player.objects.SelectMany(o => o.components).Where(type.IsInstanceOfType).ElementAt(parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0);
        var m = type.GetMethod(method) ?? throw new ArgumentException("no method " + method);
        // Each given argument is converted to its parameter's type. Positions past the given
        // arguments get the parameter's declared default.
        m.Invoke(target, m.GetParameters().Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray());
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        // Hidden objects, and children of hidden parents, are left out.
        foreach (var o in Player.objects.Where(o => o.activeInHierarchy))
            Console.WriteLine(o.name + string.Concat(o.components.Select(Describe)) + (o.parent?.GetComponent<UIGrid>() != null ? " at " + o.localPosition : ""));
        // A key never set reads as 0.
        Console.WriteLine($"UnlockLevel {PlayerPrefs.GetInt("UnlockLevel")} TotalLevel {PlayerPrefs.GetInt("TotalLevel")}");
    }

    /// <summary>
    /// The first matching case wins. TweenPosition and TweenAlpha both fall under UITweener, and
    /// components not listed add nothing.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        UILabel l => $" \"{l.text}\"" + Greyed(l.color),
        UISprite s => $" sprite {s.spriteName}" + Greyed(s.color),
        UISlider s => $" bar {s.value:0.00}",
        UITweener t => $" {t.GetType().Name} {t.factor:0.00}",
        SpriteRenderer r => " sprite " + r.sprite?.name,
        AudioSource a => a.mute ? " music muted" : " music playing",
        _ => "",
    };

    /// <summary>
    /// Struct equality compares all four channels, so any tint, not just grey, prints greyed.
    /// </summary>
    static string Greyed(Color color) => color.Equals(Color.white) ? "" : " greyed";
}
