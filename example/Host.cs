// The game's console host. It does Unity's part: it builds each scene in code, as the scene holds it,
// and passes a user's commands on, one a line, printing the screen after each:
//   click NAME               clicks the visible button of that name
//   wait SECONDS             runs that much game time in frames
//   select ROW COL ROW COL   drags across the board's letters, from the first cell to the last
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WordSearch;

public static class Host
{
    /// <summary>
    /// Reads commands until input ends, when ReadLine gives null, and prints the screen after each
    /// one.
    /// </summary>
    public static void Main()
    {
        Boot();
        Console.WriteLine(Screen());
        string command;
        while ((command = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + command);
            Run(command);
            Console.WriteLine(Screen());
        }
    }

    /// <summary>A fresh start: the scenes are registered and the first, Loading, is loaded.</summary>
    public static void Boot()
    {
        // Reset clears the scene table, so the scenes are registered after it, not before.
        Engine.Reset();
        Engine.scenes["Loading"] = Loading;
        // Each builder makes a root object named after the scene, holding that scene's manager,
        // and DemoScene fills in its fields and buttons.
        Engine.scenes["Scene1"] = () => DemoScene(new GameObject("Scene1").AddComponent<UI_ManagerScene1>());
        Engine.scenes["Scene2"] = () => DemoScene(new GameObject("Scene2").AddComponent<UI_ManagerScene2>());
        Engine.scenes["Scene3"] = () => DemoScene(new GameObject("Scene3").AddComponent<UI_ManagerScene3>());
        Engine.scenes["Game"] = Game;
        // LoadScene only records the request. The Frame that follows runs the Loading builder, and
        // then its Awake and Start calls, before the first screen prints.
        SceneManager.LoadScene("Loading");
        Engine.Frame();
    }

    /// <summary>Follows one command, or says that it can't.</summary>
    public static void Run(string command)
    {
        // Empty entries are dropped, so repeated spaces are ignored. The argument rejoins the
        // remaining words with single spaces.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string argument = string.Join(" ", words.Skip(1));
        // A word that is not a number becomes -1, which the bounds check in the select branch
        // rejects. "select 0 0 0 2" gives 0, 0, 0, 2.
        int[] cells = words.Skip(1).Select(word => int.TryParse(word, out int cell) ? cell : -1).ToArray();
        WordSearchController board = WordSearchController.Instance;
        // Only a visible button whose name matches exactly is clicked. With duplicate names, the
        // first in creation order wins.
        if (words.FirstOrDefault() == "click" && Visible<Button>().FirstOrDefault(button => button.name == argument) is Button clicked)
        {
            clicked.onClick.Invoke();
            // One frame after the click lets a requested scene load and put-off calls happen
            // before the screen is printed.
            Engine.Frame();
        }
        else if (words.FirstOrDefault() == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0)
        {
            // Runs seconds / FrameTime frames, rounded. With FrameTime 1/16, "wait 1" runs 16
            // frames and "wait 0.1" runs 2. The invariant culture means the decimal point is
            // always a dot.
            for (int frame = 0; frame < Math.Round(seconds / Engine.FrameTime); frame++)
                Engine.Frame();
        }
        else if (words.FirstOrDefault() == "select" && ShowsBoard() && cells.Length == 4 && cells.Select((cell, i) => cell >= 0 && cell < board.Board.GetLength(i % 2)).All(inside => inside))
        {
            // Reached only when all four numbers are inside the board. An even position is checked
            // against GetLength(0) and an odd one against GetLength(1), so on an 8 by 8 board
            // "select 0 0 0 8" fails. OnWordSelected itself ignores lines that are not straight.
            board.OnWordSelected(cells[0], cells[1], cells[2], cells[3]);
            Engine.Frame();
        }
        else
        {
            // Also reached for any unknown first word and for an empty line.
            Console.WriteLine("Can't follow \"" + command + "\": there is no such visible button, or the numbers are bad.");
        }
    }

    /// <summary>The active scene, every visible text, image and button, and the board while it shows.</summary>
    public static string Screen()
    {
        List<string> lines = new List<string> { "[" + SceneManager.GetActiveScene().name + "]" };
        // Lists follow creation order in Engine.objects. An image with no sprite prints its name
        // followed by nothing.
        lines.AddRange(Visible<Text>().Select(text => text.name + ": " + text.text));
        lines.AddRange(Visible<Image>().Select(image => image.name + ": " + image.sprite?.name));
        lines.Add("buttons: " + string.Join(", ", Visible<Button>().Select(button => button.name)));
        if (ShowsBoard())
        {
            WordSearchController board = WordSearchController.Instance;
            // Each column header is column % 10, so every column takes one character. The three
            // spaces line up with the two-wide row number and its following space.
            lines.Add("   " + string.Concat(Enumerable.Range(0, board.Board.GetLength(1)).Select(column => column % 10)));
            for (int row = 0; row < board.Board.GetLength(0); row++)
                lines.Add(row.ToString().PadLeft(2) + " " + string.Concat(Enumerable.Range(0, board.Board.GetLength(1)).Select(column => board.Board[row, column])));
            lines.Add("words: " + string.Join(", ", board.Words.Select(word => board.FoundWords.Contains(word) ? word + " (found)" : word)));
            // Invariant formatting keeps the dot as the decimal mark whatever the machine's
            // culture.
            lines.Add(FormattableString.Invariant($"time: {board.timer:0.0} s, time left: {board.TimeLeft:0.0} s"));
        }
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// Board stays null until the first StartCategory, so the board shows only after a category was
    /// started and while the GameScreen object is visible.
    /// </summary>
    static bool ShowsBoard() => WordSearchController.Instance != null && WordSearchController.Instance.Board != null && Engine.objects.Any(o => o.name == "GameScreen" && Visible(o));

    /// <summary>
    /// Takes the first component of type T on each visible object, at most one per object.
    /// </summary>
    static IEnumerable<T> Visible<T>() => Engine.objects.Where(Visible).Select(o => o.GetComponent<T>()).Where(component => component != null);

    // Shown while active, unless a canvas group above it is faded out.
    static bool Visible(GameObject o) => o.activeInHierarchy && NotFaded(o);

    /// <summary>
    /// Walks up the parents until a null parent ends it. A missing CanvasGroup counts as alpha 1,
    /// and only an alpha of 0 or below hides.
    /// </summary>
    static bool NotFaded(GameObject o) => o == null || (o.GetComponent<CanvasGroup>()?.alpha ?? 1) > 0 && NotFaded(o.parent);

    static void Loading()
    {
        GameObject root = new GameObject("Loading");
        LoadingScreen loadingScreen = root.AddComponent<LoadingScreen>();
        loadingScreen.loadingPanel = new GameObject("LoadingPanel", root);
        Label("LoadingText", loadingScreen.loadingPanel, "Loading...");
        root.AddComponent<MyAlgo>();

        DialogManager dialogs = new GameObject("DialogManager").AddComponent<DialogManager>();
        dialogs.Dialog = new GameObject("Dialog", dialogs.gameObject);
        // The dialog starts hidden, and the first OpenCloseObjectAnimation on its EasyTween shows
        // it.
        dialogs.Dialog.SetActive(false);
        dialogs.Dialog.AddComponent<EasyTween>();
        dialogs.icon = new GameObject("Icon", dialogs.Dialog).AddComponent<Image>();
        dialogs.titleText = Label("Title", dialogs.Dialog);
        dialogs.descText = Label("Description", dialogs.Dialog);
        dialogs.button1 = DialogButton("Button1", dialogs.Dialog);
        dialogs.button2 = DialogButton("Button2", dialogs.Dialog);
        dialogs.closeButton = new GameObject("CloseButton", dialogs.Dialog).AddComponent<Button>();
    }

    /// <summary>
    /// The Button sits on the MyButton's own object, and the label is a child named after the
    /// button plus Text.
    /// </summary>
    static MyButton DialogButton(string name, GameObject dialog)
    {
        MyButton myButton = new GameObject(name, dialog).AddComponent<MyButton>();
        myButton.button = myButton.gameObject.AddComponent<Button>();
        myButton.buttonText = Label(name + "Text", myButton.gameObject);
        return myButton;
    }

    // UI_ManagerScene1, 2 and 3 have the same fields and methods.
    static void DemoScene(dynamic manager)
    {
        // The manager is dynamic, so this one builder serves three unrelated manager types. A
        // member any of them lacks fails only when this runs.
        GameObject root = manager.gameObject;
        manager.icon = new Sprite { name = root.name + "Icon" };
        manager.responseText = Label("responseText", root);
        AddButton("Show", root, () => manager.onShow());
        AddButton("Print", root, () => manager.onPrint());
        // A foreach variable is new on each pass, so each button loads its own scene and not the
        // last one.
        foreach (string scene in new[] { "Scene1", "Scene2", "Scene3", "Game" })
            AddButton(scene, root, () => manager.loadScene(scene));
    }

    static void Game()
    {
        GameObject root = new GameObject("Game");
        My_UI_Mgr ui = root.AddComponent<My_UI_Mgr>();
        ui.bg = new GameObject("Music", root).AddComponent<AudioSource>();
        // Clip lengths matter through PlayOneShot, which keeps isPlaying true for that many
        // seconds of game time.
        ui.bg.clip = new AudioClip { name = "music", length = 120 };
        ui.source = new GameObject("Effects", root).AddComponent<AudioSource>();
        ui.click = new AudioClip { name = "click", length = 0.2f };
        ui.onWord = new AudioClip { name = "word", length = 0.5f };
        ui.complete = new AudioClip { name = "complete", length = 2 };
        ui.onSlide = new AudioClip { name = "slide", length = 0.3f };
        ui.onOver = new AudioClip { name = "over", length = 2 };
        ui.sound = new GameObject("SoundIcon", root).AddComponent<Image>();
        ui.on = new Sprite { name = "on" };
        ui.off = new Sprite { name = "off" };
        ui.coin = Label("CoinText", root);
        ui.coin1 = Label("CoinText1", root);
        ui.MyScreen = new GameObject("MyScreen", root);
        AddButton("Play", ui.MyScreen, () => ui.hideMyUI(ui.MyScreen));
        AddButton("Sound", root, ui.setSound);
        AddButton("Coins", root, ui.showVDOPopUp);
        ui.noCoinObj = new GameObject("NoCoinPopUp", root);
        // The no-coin popup starts hidden, along with its Video and Close buttons.
        ui.noCoinObj.SetActive(false);
        AddButton("Video", ui.noCoinObj, ui.VdoPopUp);
        AddButton("Close", ui.noCoinObj, ui.closePopUp);

        AdMgr ads = root.AddComponent<AdMgr>();
        AddButton("More", root, ads.more);
        AddButton("Rate", root, ads.rate);
        root.AddComponent<UnityAdMgr>().animator = new GameObject("Bonus", root).AddComponent<Animator>();
        AddButton("Share", root, root.AddComponent<MyShare>().Share);

        WordSearchController words = root.AddComponent<WordSearchController>();
        words.CategoryInfos = new List<CategoryInfo>
        {
            new CategoryInfo { name = "Animals", words = new List<string> { "CAT", "DOG", "HORSE", "MOUSE" } },
            new CategoryInfo { name = "Fruits", words = new List<string> { "APPLE", "PEAR", "PLUM", "LEMON" } },
        };
        words.difficultyInfos = new List<DifficultyInfo>
        {
            new DifficultyInfo { rows = 8, columns = 8, maxWords = 3, timeInSeconds = 60 },
            new DifficultyInfo { rows = 10, columns = 10, maxWords = 4, timeInSeconds = 90 },
        };
        // The first difficulty is active: an 8 by 8 board, three words and 60 seconds.
        words.ActiveDifficulty = words.difficultyInfos[0];

        UIScreenController screens = root.AddComponent<UIScreenController>();
        UIScreen main = new GameObject("MainScreen", root).AddComponent<UIScreen>();
        main.id = "main";
        foreach (CategoryInfo category in words.CategoryInfos)
            AddButton(category.name, main.gameObject, () => { words.StartCategory(category); screens.Show("game"); });

        UIGameScreen game = new GameObject("GameScreen", root).AddComponent<UIGameScreen>();
        game.id = "game";
        // These fields are private, so they are set by reflection, as the scene file would set
        // them.
        Serialize(game, "loadingObject", Label("Generating", game.gameObject, "Generating...").gameObject);
        game.top = new GameObject("Top", game.gameObject);
        AddButton("NewGame", game.top, game.OnNewGameButtonClicked);
        AddButton("MainMenu", game.top, game.OnMainMenuButtonClicked);
        Popup popup = new GameObject("Popup", game.gameObject).AddComponent<Popup>();
        GameObject container = new GameObject("Container", popup.gameObject);
        Serialize(popup, "uiContainer", container.transform);
        // The popup's canvas group hides Result, Time, Best and the rest of its children from the
        // screen whenever its alpha is 0.
        Serialize(popup, "canvasGroup", popup.gameObject.AddComponent<CanvasGroup>());
        Serialize(game, "completePopup", popup);
        Serialize(game, "completeObjectText", Label("Result", container));
        popup.effect = new GameObject("Effect", container);
        popup.sad = new GameObject("Sad", container);
        popup.coin = new GameObject("Coin", container);
        popup.time = Label("Time", container);
        popup.Best = Label("Best", container);
        // Set after both screens exist. The controller's Start only runs when the scene begins,
        // after this builder returns, so it finds the list filled.
        screens.screens = new List<UIScreen> { main, game };
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = new GameObject(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void AddButton(string name, GameObject parent, UnityAction onClick)
    {
        // The new button is a child of parent, so it is shown or hidden with it.
        new GameObject(name, parent).AddComponent<Button>().onClick.AddListener(onClick);
    }

    // Sets a private inspector field, as Unity does when it loads a scene.
    static void Serialize(object target, string field, object value)
    {
        // GetField gives null for a name with no private instance field, and SetValue then throws
        // a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
