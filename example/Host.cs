/*
 * Builds each scene's objects for a console run. Open hands Build to Engine.build and queues the
 * scene. The frame that Open then runs clears the old objects and calls Build, and only after that
 * gives the new scripts their first Awake, Start and Update. Build fills each scene script's
 * public fields with named objects and leaves dialogs and loading panels inactive. Click, Wait and
 * Show act only on objects that are active in the hierarchy.
 */
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the game's scenes: builds each scene's objects by name, opens scenes,
/// presses buttons, lets time pass and prints the screen. The tests drive the game through it too.
/// </summary>
public static class Host
{
    /// <summary>
    /// The names given to Make are the names that GameObject.Find and the tests look up, so
    /// renaming one breaks those lookups. BusSelection gets no objects, so loading it only changes
    /// Application.loadedLevelName. Any name not listed, such as Level1, gets the gameplay level.
    /// </summary>
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "MainMenu":
                var menu = Make("MainMenu").AddComponent<MainMenuScriptNew>();
                Sounds("MainMenuSound", "buttonclick");
                menu.RateUsDialog = Make("RateUsDialog", false);
                menu.ExitDialog = Make("ExitDialog", false);
                (menu.loading, menu.slider) = Loading();
                break;
            case "ModeSelection":
                var modes = Make("ModeSelection").AddComponent<ModeSelectionScript>();
                Sounds("ModeSelectionSound", "buttonclick");
                (modes.loading, modes.slider) = Loading();
                break;
            case "LevelSelection":
                var levels = Make("LevelSelection").AddComponent<LevelSelectionScript>();
                levels.levelButton.AddRange(LevelButtons(15));
                Sounds("LevelSelectionSound", "buttonclick");
                (levels.loading, levels.slider) = Loading();
                break;
            case "LevelSelectionAcrobat":
                var acrobat = Make("LevelSelectionAcrobat").AddComponent<LevelSelectionAcrobatScript>();
                acrobat.levelButton.AddRange(LevelButtons(10));
                Sounds("LevelSelectionSound", "buttonclick");
                (acrobat.loading, acrobat.slider) = Loading();
                break;
            case "BusSelection":
                break;
            default:
                BuildLevel();
                break;
        }
    }

    static void BuildLevel()
    {
        var game = Make("Gameplay").AddComponent<GameplayScript>();
        var pause = Make("PauseMenu").AddComponent<PauseMenuScript>();
        // Each assignment inside the array also sets a field of the pause menu. GameplayScript and
        // PauseMenuScript therefore hold the same three objects, and either one can show or hide
        // them.
        game.GameButtons = new[] { pause.LeftButton = Make("LeftButton", false), pause.RightButton = Make("RightButton", false), pause.Steering = Make("Steering", false) };
        game.TimeText = Make("TimeText").AddComponent<Text>();
        game.LevelTime = 60;
        game.GameCompleteDialog = Make("GameCompleteDialog", false);
        game.GameFailDialog = Make("GameFailDialog", false);
        // Parented to the inactive complete dialog, so the text is active in the hierarchy only
        // while that dialog is shown.
        game.RewardText = Make("RewardText", true, game.GameCompleteDialog).AddComponent<Text>();
        game.completeText = Make("completeText", false);
        game.pausedialouge = pause.PauseDialog = Make("PauseDialog", false);
        pause.buttonsTick = Make("ButtonsTick", true, pause.PauseDialog);
        pause.steeringTick = Make("SteeringTick", true, pause.PauseDialog);
        game.nitrobutton = Make("NitroButton");
        game.nitrobuttonsound = Make("NitroSound").AddComponent<AudioSource>();
        game.addbutton = Make("PromoButton");
        Make("nitrobar");
        Sounds("GPSound", "LevelFailsound", "LevelCompleteSound", "buttonclick");
        GameObject.Find("GPSound").GetComponent<AudioSource>().Play();
        (pause.loading, pause.slider) = Loading();
        // The script sits on the inactive dialog, so the engine calls none of its methods, and
        // Click cannot reach it, until the dialog is activated.
        var complete = game.GameCompleteDialog.AddComponent<GameCompleteScript>();
        (complete.loading, complete.slider) = (pause.loading, pause.slider);
        var vehicle = Make("Vehicle");
        vehicle.AddComponent<Rigidbody>();
        vehicle.AddComponent<VehicleNitro>();
    }

    static GameObject Make(string name, bool active = true, GameObject parent = null)
    {
        var o = new GameObject(name);
        o.SetActive(active);
        if (parent != null)
            o.transform.SetParent(parent.transform);
        return o;
    }

    static void Sounds(params string[] names)
    {
        foreach (var name in names)
            Make(name).AddComponent<AudioSource>();
    }

    static (GameObject, Slider) Loading()
    {
        var panel = Make("Loading", false);
        return (panel, Make("Slider", true, panel).AddComponent<Slider>());
    }

    /// <summary>
    /// Buttons are numbered from 1 and start not interactable. Each has a Lock child at index 0,
    /// which the tests read through GetChild(0).
    /// </summary>
    static Button[] LevelButtons(int count)
    {
        return Enumerable.Range(1, count).Select(i =>
        {
            var button = Make("LevelButton" + i).AddComponent<Button>();
            button.interactable = false;
            Make("Lock", true, button.gameObject);
            return button;
        }).ToArray();
    }

    /// <summary>
    /// LoadSceneAsync only records the scene as pending, and the Frame call performs the load. So
    /// Engine.build must be set first, and the new scene has had one full frame when Open returns.
    /// </summary>
    public static void Open(string scene)
    {
        Engine.build = Build;
        SceneManager.LoadSceneAsync(scene);
        Engine.Frame();
    }

    // Presses a button wired to a public handler, "Script.Method", of a script on an active object.
    public static void Click(string handler, params object[] args)
    {
        var names = handler.Split('.');
        // Takes the first script of that type name on any active object, so scripts on inactive
        // objects cannot be clicked.
        var script = Engine.Active().SelectMany(o => o.GetComponents<MonoBehaviour>()).FirstOrDefault(c => c.GetType().Name == names[0]);
        var method = script?.GetType().GetMethod(names.Last());
        if (method == null)
            throw new ArgumentException("no " + handler + " in this scene");
        // An exception thrown by the handler arrives wrapped in TargetInvocationException, whose
        // inner message Program prints.
        method.Invoke(script, args);
    }

    /// <summary>
    /// Runs about seconds / 0.02 frames, for example around 50 for Wait(1). Game time moves by 0.02
    /// × Time.timeScale each frame, so at timeScale 0 frames run but Time.time stands still. The
    /// loop stops early after Application.Quit.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (var t = 0f; t < seconds && !Application.hasQuit; t += Engine.frameSeconds)
            Engine.Frame();
    }

    public static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        foreach (var o in Engine.Active())
        {
            var text = o.GetComponent<Text>()?.text;
            var slider = o.GetComponent<Slider>();
            var button = o.GetComponent<Button>();
            var body = o.GetComponent<Rigidbody>();
            Console.WriteLine("  " + o.name
                + (text != null ? ": " + text : "")
                + (slider != null ? ": " + slider.value : "")
                + (button != null ? (button.interactable ? ": open" : ": locked") : "")
                + (o.GetComponent<AudioSource>()?.isPlaying == true ? ": playing" : "")
                + (body != null ? ": speed " + body.velocity.magnitude.ToString("0.0") : ""));
        }
    }
}
