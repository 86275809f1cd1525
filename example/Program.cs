/*
 * Builds the game's scene in code, then drives it from the console: Main prints the scene, and for
 * each typed line runs it and prints the scene again. Build empties the engine's object list,
 * makes every object the game uses, assigns the same objects to the GameController and BowlScript
 * fields, wires button listeners and animator events, hides what starts hidden and runs one frame.
 * Run turns a line into a click, key, slider value or wait, then advances frames of FRAME seconds.
 * Show reads only objects active in the hierarchy, so hidden panels and buttons drop out of its
 * output.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part: builds in code what the game's scene holds, runs the frames and turns
/// typed lines into clicks and key presses.
/// </summary>
public class Program {
    /// <summary>
    /// Fixed step of each frame in seconds, so "wait 1" runs 50 frames.
    /// </summary>
    public const float FRAME = 0.02f;

    static void Main()
    {
        Build();
        Console.WriteLine(Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
            Console.WriteLine(Show());
        }
    }

    /// <summary>
    /// Makes the scene anew, each field set as the inspector sets it, and runs its first frame.
    /// </summary>
    public static GameController Build()
    {
        // Only the object list is reset, so a second Build starts from an empty scene while
        // statics such as PlayerPrefs keep their state.
        Engine.Clear();
        Camera camera = Add<Camera>("Main Camera");
        // Show reports this point, and the shake test compares the camera's position against it.
        camera.transform.position = new Vector3(0, 1, -10);
        GameController game = Add<GameController>("GameController");
        game.RESOURCE_PATH = string.Empty;
        game.mySound = Add<HTSound>("mySound");
        // HTSound fetches its AudioSource with GetComponent on each play, so the source must sit
        // on the same object.
        game.mySound.gameObject.AddComponent<AudioSource>();
        game.mySound.soundBtn = Resources.Load<AudioClip>("soundBtn");
        game.mySound.soundShake = Resources.Load<AudioClip>("soundShake");
        game.myMusic = Add<Transform>("myMusic").gameObject;
        game.soundXocGo = Add<Transform>("soundXocGo").gameObject;
        game.textBalance = Add<Text>("textBalance");
        game.imgResults = Adds<Image>("imgResults", 3);
        BowlScript bowl = Add<BowlScript>("Bowl");
        game.Bowl = bowl.gameObject;
        // One array is assigned to both fields, so game and bowl hold the same dice; each die is
        // parented to the bowl, so hiding the bowl hides them through activeInHierarchy.
        game.Dices = bowl.Dices = Adds<Transform>("Dices", 3, bowl.transform).Select(dice => dice.gameObject).ToArray();
        bowl.textBalance = game.textBalance;
        bowl.sound = game.mySound;
        bowl.PerlinShake = camera.gameObject.AddComponent<PerlinShake>();
        Animator animator = bowl.gameObject.AddComponent<Animator>();
        // Playing state bowlClose runs hideDices and then Shake, in that order; bowlOpen runs
        // showDices.
        animator.events["bowlClose"] = () => { bowl.hideDices(); bowl.Shake(); };
        animator.events["bowlOpen"] = bowl.showDices;
        game.BboyGameObject = Add<Transform>("BboyGameObject").gameObject;
        game.BtnXoc = Add<Button>("BtnXoc");
        game.BtnMo = Add<Button>("BtnMo");
        game.MoButtons = Adds<Button>("MoButtons", 3);
        game.btnBack = Add<Button>("btnBack");
        game.btnMoneys = Adds<Button>("btnMoneys", 6);
        game.moneys = game.btnMoneys.Select(money => money.gameObject).ToArray();
        game.btnBets = Adds<Button>("btnBets", 6);
        game.imgMoneys = Adds<Image>("imgMoneys", 6);
        for (int i = 0; i < 6; i++)
        {
            // The copy gives each lambda its own index, because the for variable i is shared by
            // every pass and would read 6 once the loop ends.
            int id = i;
            game.btnMoneys[i].onClick.AddListener(() => game.onBtnSelectMoney(id));
            game.btnBets[i].onClick.AddListener(() => game.onBtnBetItem(id));
        }
        // No field keeps this button, so it is reached only by its name and its listener.
        Add<Button>("btnShowMoney").onClick.AddListener(game.showMoney);
        game.btnSetting = Add<Button>("btnSetting");
        game.QuitButton = Add<Button>("QuitButton");
        // Both fields name the same object.
        game.PanelResult = game.pannelResult = Add<Transform>("PanelResult").gameObject;
        game.textBets = Add<Text>("textBets", game.PanelResult.transform);
        game.textWinLoss = Add<Text>("textWinLoss", game.PanelResult.transform);
        Add<Button>("btnCloseResult", game.PanelResult.transform).onClick.AddListener(game.HideResultPanel);
        game.PanelMenu = Add<Transform>("PanelMenu").gameObject;
        Add<Button>("btnPlay", game.PanelMenu.transform).onClick.AddListener(() => { game.PanelMenu.SetActive(false); game.ReFreshBalance(); });
        game.panelSetting = Add<Transform>("panelSetting").gameObject;
        game.sliderTime = Add<Slider>("sliderTime", game.panelSetting.transform);
        game.textTime = Add<Text>("textTime", game.panelSetting.transform);
        game.btnSoundOn = Add<Button>("btnSoundOn", game.panelSetting.transform);
        game.btnSoundOff = Add<Button>("btnSoundOff", game.panelSetting.transform);
        game.btnSettingOk = Add<Button>("btnSettingOk", game.panelSetting.transform);
        // Inactive objects are skipped by FindObjectsOfType, so these can't be clicked and their
        // behaviours get no Start or Update until shown.
        foreach (GameObject hidden in new[] { game.BtnMo.gameObject, game.PanelResult, game.PanelMenu, game.panelSetting,
            game.btnSoundOn.gameObject, game.BboyGameObject }.Concat(game.imgMoneys.Select(money => money.gameObject)))
        {
            hidden.SetActive(false);
        }
        // This first frame calls Start and then Update on each active MonoBehaviour.
        Engine.Frame(FRAME);
        return game;
    }

    /// <summary>
    /// A new object, under parent when one is given, holding a T; a button also holds its Image.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        // The Image goes on first, so Button.image finds it and a highlight can be read from its
        // color.
        if (typeof(T) == typeof(Button))
        {
            gameObject.AddComponent<Image>();
        }
        // Looking first stops Add<Transform> from adding a second Transform beside the one the
        // GameObject constructor made.
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    static T[] Adds<T>(string name, int count, Transform parent = null) where T : Component
    {
        // Names take the index as a suffix: Adds("btnBets", 6) gives btnBets0 to btnBets5.
        return Enumerable.Range(0, count).Select(i => Add<T>(name + i, parent)).ToArray();
    }

    /// <summary>
    /// Runs one typed line, click NAME, key KEY, slide VALUE or wait SECONDS, then its frames: at
    /// least one. Only a shown button or slider takes a line.
    /// </summary>
    public static void Run(string line)
    {
        // With a single word, word is empty and no button matches; a doubled space also yields an
        // empty word.
        string[] words = line.Trim().Split(' ');
        string word = words.Length > 1 ? words[1] : string.Empty;
        // Only active objects are searched, so a hidden button gets "cannot"; the first one with
        // that name wins.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(shown => shown.gameObject.name == word);
        Slider slider = Object.FindObjectOfType<Slider>();
        // Any line but wait keeps one frame; a failed wait parse sets seconds to 0, which still
        // runs one frame.
        float seconds = FRAME;
        // A key stays in Input.keys only for the next frame, which clears it at its end.
        if (words[0] == "click" && button != null)
            button.onClick.Invoke();
        else if (words[0] == "key" && Enum.TryParse(word, out KeyCode key))
            Input.keys.Add(key);
        else if (words[0] == "slide" && slider != null && float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            slider.value = value;
        else if (!(words[0] == "wait" && float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)))
            Console.WriteLine("cannot: " + line);
        // For example, wait 1.4 gives 1.4/0.02 = 70 frames and wait 0.1 gives 5.
        for (int frame = Math.Max(1, (int)Math.Round(seconds / FRAME)); frame > 0; frame--)
        {
            Engine.Frame(FRAME);
        }
    }

    /// <summary>
    /// What shows: each shown object under its parent, a text with its content, an image with its
    /// sprite and a highlight, then the main camera's position.
    /// </summary>
    public static string Show()
    {
        string shown = "shown:";
        foreach (Transform item in Object.FindObjectsOfType<Transform>())
        {
            // Only the direct parent is shown, as in PanelResult/textBets.
            shown += " " + (item.parent == null ? string.Empty : item.parent.gameObject.name + "/") + item.gameObject.name;
            Text text = item.GetComponent<Text>();
            Image image = item.GetComponent<Image>();
            if (text != null)
                shown += "=\"" + text.text + "\"";
            if (image != null && image.sprite != null)
                shown += "=" + image.sprite.name;
            // Any color but exact white counts, since Equals compares each channel.
            if (image != null && !image.color.Equals(Color.white))
                shown += "(highlighted)";
        }
        Vector3 position = Camera.main.transform.position;
        // The start position prints as "0.000 1.000 -10.000", the same in any culture.
        return shown + "\ncamera: " + string.Join(" ", new[] { position.x, position.y, position.z }.Select(v => v.ToString("0.000", CultureInfo.InvariantCulture)));
    }
}
