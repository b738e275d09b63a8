// The game's start, playing the engine's part: it builds the three scenes in code, with the values
// that their inspector fields would hold, loads the menu, and runs frames on typed commands.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Every method is static, and buttons is the only state kept between commands; each scene builder
/// clears and refills it, so a command reaches only the buttons of the scene built last.
/// </summary>
public static class Program
{
    // The loaded scene's buttons, by the method each one calls.
    static Dictionary<string, (GameObject button, Action click)> buttons = new Dictionary<string, (GameObject, Action)>();

    /// <summary>
    /// Reads commands until standard input ends and ReadLine gives null, so with redirected input
    /// the program stops after the last line.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null) Command(line);
    }

    public static void Start()
    {
        // The position in this array is the build index that LoadScene takes: 0 builds the menu, 1
        // the transition and 2 the game.
        SceneManager.scenes = new Action[] { Menu, TransitionScene, Game };
        // LoadScene only records the index; Engine.Frame builds the scene at the end of the frame,
        // after the old scene's scripts have run.
        SceneManager.LoadScene(0);
        // The first frame loads the menu, the second starts it.
        Engine.Frame();
        Engine.Frame();
    }

    public static void Command(string line)
    {
        // Splits only at the first space, so "wait 0.5" gives the command "wait" and the argument
        // "0.5", and "digits 12 34" keeps "12 34" whole for Type.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        if (words[0] == "hit")
        {
            // Input moves pressed names to down at the start of each frame, so the Frame below is
            // the only one in which GetButtonDown("Hit") is true.
            Input.Press("Hit");
            Engine.Frame();
        }
        else if (words[0] == "wait" && float.TryParse(argument, out float seconds))
        {
            // Counts whole frames of the fixed 0.02 s, so "wait 2.9" runs 145 frames.
            // Time.timeScale does not change the count, only how far game time moves in each
            // frame. A negative or too small time runs no frames, and an argument that is not a
            // number falls through to "Unknown command".
            for (int i = (int)Math.Round(seconds / Engine.frameTime); i > 0; i--) Engine.Frame();
        }
        else if (words[0] == "look") Look();
        else if (words[0] == "digits") Type(new TMP_DigitValidator(), argument);
        else if (words[0] == "phone") Type(new TMP_PhoneNumberValidator(), argument);
        else if (buttons.TryGetValue(words[0], out var button))
        {
            // activeInHierarchy also refuses a button whose parent is hidden, such as Next button
            // while the Instructions object is inactive.
            if (!button.button.activeInHierarchy) Console.WriteLine(button.button.name + " is not shown.");
            else
            {
                // The click runs outside any frame; the frame after it lets Update, due Invokes
                // and any scene load that the click asked for take effect.
                button.click();
                Engine.Frame();
            }
        }
        else if (words[0] != "") Console.WriteLine("Unknown command: " + line);
    }

    /// <summary>
    /// Lists active objects in Engine.objects order, which is creation order, with the state of any
    /// Text, Image, Camera or LineRenderer they carry; objects taken out of the list, like the
    /// Feedback templates, are never listed.
    /// </summary>
    static void Look()
    {
        foreach (GameObject o in Engine.objects)
        {
            if (!o.activeInHierarchy) continue;
            string shows = "";
            if (o.GetComponent<Text>() is Text text) shows += " text \"" + text.text + "\"";
            if (o.GetComponent<Image>() is Image image) shows += " fill " + image.fillAmount.ToString("0.00") + " size " + image.rectTransform.sizeDelta;
            if (o.GetComponent<Camera>() is Camera camera) shows += " background " + camera.backgroundColor;
            if (o.GetComponent<LineRenderer>() is LineRenderer line) shows += " " + line.positionCount + " points";
            Console.WriteLine(o.name + " at " + o.transform.position + " turned " + o.transform.eulerAngles.z.ToString("0.0") + " scaled " + o.transform.localScale + shows);
        }
    }

    // Stands in for a TextMeshPro input field with the validator, typed into from empty.
    static void Type(TMP_InputValidator validator, string typed)
    {
        // Each call starts from empty text and caret 0, so nothing typed carries over between
        // commands.
        string text = "";
        int caret = 0;
        foreach (char ch in typed)
        {
            // Validate may change text and caret through ref; a returned character 0 is printed as
            // a refusal, anything else as the character that passed.
            char back = validator.Validate(ref text, ref caret, ch);
            Console.WriteLine((back == 0 ? ch + " refused" : back + " passed") + ", text \"" + text + "\", caret " + caret);
        }
    }

    static GameObject Make(string name, GameObject parent = null, bool shown = true)
    {
        // The GameObject constructor already adds the object to Engine.objects, so every object
        // made here is part of the scene unless it is taken out again.
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        // An object made hidden, and everything under it, gets no Awake, Start or Update from
        // Engine while it stays hidden.
        made.SetActive(shown);
        return made;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Keyed by method name, so registering the same name again replaces the earlier button; one
    /// object can take several names, as Back button does.
    /// </summary>
    static void Button(GameObject button, string method, Action click) => buttons[method] = (button, click);

    static LineRenderer Line(string name, GameObject parent, params Vector3[] points)
    {
        LineRenderer line = Make(name, parent).AddComponent<LineRenderer>();
        // positionCount must be set first, because SetPositions copies only as many points as the
        // line already holds; with no points given, the line stays empty.
        line.positionCount = points.Length;
        line.SetPositions(points);
        return line;
    }

    // A template that only Instantiate uses: it is not part of the scene.
    static GameObject Feedback(string words)
    {
        GameObject template = Make(words);
        // Once taken out of Engine.objects, the template's FeedbackText never wakes or updates,
        // and Look skips it; each copy from Instantiate enters the list through the GameObject
        // constructor and is woken by Instantiate.
        Engine.objects.Remove(template);
        template.AddComponent<FeedbackText>();
        template.AddComponent<Text>().text = words;
        return template;
    }

    static GameObject MainCamera(out CamColour camColour)
    {
        GameObject camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        // The CamColour goes back through out so the caller can wire the same component into its
        // other scripts.
        camColour = camera.AddComponent<CamColour>();
        camColour.colour1 = new Color(0.20f, 0.45f, 0.75f, 1f);
        camColour.colour2 = new Color(0.80f, 0.35f, 0.30f, 1f);
        camColour.colour3 = new Color(0.30f, 0.65f, 0.35f, 1f);
        camColour.colour4 = new Color(0.60f, 0.35f, 0.70f, 1f);
        camColour.colour5 = new Color(0.90f, 0.60f, 0.20f, 1f);
        camColour.colour6 = new Color(0.25f, 0.65f, 0.65f, 1f);
        camColour.colour7 = new Color(0.75f, 0.70f, 0.25f, 1f);
        return camera;
    }

    static Audio Sounds(params string[] names)
    {
        Audio audio = Make("Audio").AddComponent<Audio>();
        // Makes one Sound per name, in the order given, each with a clip of the same name and
        // volume 0.5; only "Theme" loops.
        audio.sounds = Array.ConvertAll(names, name => new Sound { name = name, clip = new AudioClip { name = name }, volume = 0.5f, loop = name == "Theme" });
        return audio;
    }

    static void Menu()
    {
        buttons.Clear();
        GameObject camera = MainCamera(out CamColour camColour);
        // ColourChange gets the same CamColour as MenuManager, so both work on one set of seven
        // colours.
        ColourChange colourChange = camera.AddComponent<ColourChange>();
        colourChange.camColour = camColour;
        colourChange.period = 150;
        colourChange.maxVariance = 100;
        Sounds("Theme");
        GameObject canvas = Make("Canvas");
        MenuManager menu = Make("Menu manager").AddComponent<MenuManager>();
        menu.gameStats = Make("Game stats").AddComponent<GameStats>();
        menu.camColour = camColour;
        menu.colourChange = colourChange;
        menu.menu = Make("Menu", canvas);
        menu.scoreText = Label("Last score", menu.menu);
        menu.highScoreText = Label("Highscore", menu.menu);
        Button(Make("Play button", menu.menu), "Play", menu.Play);
        Button(Make("Instructions button", menu.menu), "ShowInstructions", menu.ShowInstructions);
        // Instructions starts hidden, so its slide and back commands are refused until
        // ShowInstructions shows it.
        menu.instructions = Make("Instructions", canvas, false);
        Instructions instructions = menu.instructions.AddComponent<Instructions>();
        instructions.nextButton = Make("Next button", menu.instructions);
        instructions.lastButton = Make("Last button", menu.instructions);
        Button(instructions.nextButton, "NextSlide", instructions.NextSlide);
        Button(instructions.lastButton, "LastSlide", instructions.LastSlide);
        GameObject back = Make("Back button", menu.instructions);
        // Back button carries two commands, HideInstructions on the menu manager and BackToMenu on
        // the slides; either can be typed while the button shows.
        Button(back, "HideInstructions", menu.HideInstructions);
        Button(back, "BackToMenu", instructions.BackToMenu);
        instructions.coordinateBase = Make("Coordinate base", menu.instructions);
        instructions.pieImage = Make("Pie image", menu.instructions);
        instructions.radius = Make("Radius image", menu.instructions);
        instructions.smallPie = Make("Small pie image", menu.instructions);
        instructions.turnedPie = Make("Turned pie image", menu.instructions);
        instructions.trigParent = Make("Trig images", menu.instructions, false);
        instructions.slides = new GameObject[12];
        for (int i = 0; i < 12; i++) instructions.slides[i] = Label("Slide " + (i + 1), menu.instructions, "Instructions, page " + (i + 1)).gameObject;
        // Label makes each slide shown, so all twelve are hidden here; none shows until a script
        // sets one active.
        foreach (GameObject slide in instructions.slides) slide.SetActive(false);
    }

    static void TransitionScene()
    {
        buttons.Clear();
        // The transition scene has no camera and no buttons, so only hit, wait, look and the
        // validator commands work there.
        Make("Transition").AddComponent<Transition>();
    }

    static void Game()
    {
        buttons.Clear();
        GameManager game = Make("Game manager").AddComponent<GameManager>();
        // The camera's CamColour goes straight into the game manager's field through out.
        GameObject camera = MainCamera(out game.camColour);
        game.gameStats = Make("Game stats").AddComponent<GameStats>();
        game.audio = Sounds("Theme", "Negative", "Ouch", "Positive", "Voice");

        // The pie, 4 units across, and what turns with it.
        game.pieCanvas = Make("Pie canvas").AddComponent<Canvas>();
        game.pieObject = Make("Pie", game.pieCanvas.gameObject);
        Image pie = game.pieObject.AddComponent<Image>();
        // A 4 by 4 image, so the pie's radius is 2 units, the length of each cast line below.
        pie.rectTransform.sizeDelta = new Vector2(4, 4);
        camera.AddComponent<CameraFollow>().pieTransform = game.pieObject.transform;
        game.player = Make("Player");
        game.playerSprite = Make("Player sprite", game.player);
        game.grid = Make("Grid");
        game.rt = Make("Rotator").AddComponent<Rotator>();
        game.rt.player = game.player;
        game.rt.pie = pie;
        game.traveller = Make("Traveller").AddComponent<Traveller>();
        // Traveller keeps pie in a non-public instance field, so it is set by reflection, with the
        // field name as it stands.
        typeof(Traveller).GetField("pie", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(game.traveller, game.pieObject);

        GameObject ui = Make("UI canvas");
        game.spawn = Make("Spawner").AddComponent<Spawner>();
        game.spawn.taskDisplay = Label("Task", ui);
        game.spawn.taskType = Label("Task type", ui);
        // Chained assignment: the spawner and the game manager share one Score label, which starts
        // at "0".
        game.spawn.score = game.score = Label("Score", ui, "0");
        Button(Make("Cut button", ui), "Cut", game.Cut);

        // The sine and cosine waves beside the pie; each cast line reaches the wave's axis.
        game.sCA = Make("Waves").AddComponent<SinCosAnimator>();
        game.sCA.pie = game.pieObject;
        game.sin = Make("Sin");
        game.sCA.sinCastLine = Line("Sin cast line", game.sin, new Vector3(0, 0, 0), new Vector3(2, 0, 0));
        game.sCA.sinWave = Line("Sin wave", game.sin);
        game.sCA.sinSystem = Line("Sin axes", game.sin, new Vector3[4]);
        game.sCA.sin1 = Label("Sin 1", game.sin, "1").gameObject;
        game.sCA.sinNeg1 = Label("Sin -1", game.sin, "-1").gameObject;
        game.cos = Make("Cos");
        game.sCA.cosCastLine = Line("Cos cast line", game.cos, new Vector3(0, 0, 0), new Vector3(0, 2, 0));
        game.sCA.cosWave = Line("Cos wave", game.cos);
        game.sCA.cosSystem = Line("Cos axes", game.cos, new Vector3[4]);
        game.sCA.cos1 = Label("Cos 1", game.cos, "1").gameObject;
        game.sCA.cosNeg1 = Label("Cos -1", game.cos, "-1").gameObject;

        // The review of a level's five answers.
        game.levelChangeCanvas = Make("Review canvas", null, false);
        game.levelChangeHeader = Label("Review header", game.levelChangeCanvas);
        game.pieParent = Make("Review pies", game.levelChangeCanvas);
        game.markerParent = Make("Review markers", game.levelChangeCanvas);
        for (int i = 0; i < 5; i++)
        {
            game.lastLevelsTasksText[i] = Label("Review task " + (i + 1), game.levelChangeCanvas);
            // Slot x is 200 * (i - 2), which gives -400, -200, 0, 200 and 400 for the five
            // answers; the texts sit at y -100 and the markers above them at y 30.
            game.lastLevelsTasksText[i].transform.position = new Vector3(200 * (i - 2), -100, 0);
            game.markers[i] = Make("Marker " + (i + 1), game.markerParent);
            game.markers[i].transform.position = new Vector3(200 * (i - 2), 30, 0);
        }
        Button(Make("Next level button", game.levelChangeCanvas), "NextLevel", game.NextLevel);

        game.feedbackCanvas = Make("Feedback canvas");
        // Each template holds its words both as the object's name and in its Text, so a copy is
        // named, for example, "Perfect!(Clone)".
        game.fbPerfect = Feedback("Perfect!");
        game.fbExcellent = Feedback("Excellent!");
        game.fbGood = Feedback("Good");
        game.fbOkay = Feedback("Okay");
        game.fbOuch = Feedback("Ouch!");
        game.fbGameOver = Feedback("Game over");

        Help help = Make("Help").AddComponent<Help>();
        help.spawner = game.spawn;
        help.rotator = game.rt;
        help.helpCanvas = Make("Help canvas", null, false);
        help.degree = Label("Degree help", help.helpCanvas, "Help: degrees").gameObject;
        help.percent = Label("Percent help", help.helpCanvas, "Help: percent").gameObject;
        help.radian = Label("Radian help", help.helpCanvas, "Help: radians").gameObject;
        help.trig = Label("Trig help", help.helpCanvas, "Help: sine and cosine").gameObject;
        // All four help slides start hidden, and so does the help canvas, so its close button is
        // refused until DisplayHelp.
        foreach (GameObject slide in new[] { help.degree, help.percent, help.radian, help.trig }) slide.SetActive(false);
        Button(Make("Help button", ui), "DisplayHelp", help.DisplayHelp);
        Button(Make("Close help button", help.helpCanvas), "DisableHelp", help.DisableHelp);
    }
}
