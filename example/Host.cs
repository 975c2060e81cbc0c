// The start: plays the Unity host's part. It builds the objects the game's scene would hold, runs
// Awake, Start and Update as the engine does, and turns typed commands into the buttons' clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one loaded scene: the four behaviours, every object they point at, and the quit flag; Run
/// changes it and Screen reads it back as text.
/// </summary>
public class Host {
    public readonly GameController game;
    public readonly UpgradesManager upgrades;
    public readonly PrestigeManager prestige;
    public readonly Navigation navigation;
    /// <summary>
    /// Set by the Application.quitting handler the constructor registers; Main checks it before
    /// reading each next line, so the quitting command's output is still printed.
    /// </summary>
    public bool quit;
    readonly MonoBehaviour[] behaviours;
    /// <summary>
    /// Humans, click power and per-second texts, in the order zipped with the field names below and
    /// joined on Screen's first line.
    /// </summary>
    readonly TextMeshProUGUI[] gameTexts;
    // The button on each tab's row prefab.
    static readonly Action<Upgrades>[] rowButtons = { row => row.BuyClickUpgrades(), row => row.BuyProdUpgrades(), row => row.BuyGenUpgrades() };

    /// <summary>
    /// Prints the loaded screen, then runs one command per input line until ReadLine gives null at
    /// the end of input or quit is set.
    /// </summary>
    public static void Main () {
        var host = new Host();
        Console.WriteLine(host.Screen());
        string line;
        while (!host.quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(host.Run(line));
    }

    /// <summary>
    /// Loads the scene: wires every field as the scene stores it, then runs Awake, Start and a
    /// first frame.
    /// </summary>
    public Host () {
        // Registered before anything runs, so a quit raised by any later command ends Main's loop.
        Application.quitting += () => quit = true;

        game = Make<GameController>();
        gameTexts = new[] { Make<TextMeshProUGUI>(), Make<TextMeshProUGUI>(), Make<TextMeshProUGUI>() };
        // Private [SerializeField] fields, set as the engine's loader does.
        foreach (var (name, text) in new[] { "HumansText", "humanClickPowerText", "humansPerSecTxt" }.Zip(gameTexts))
            typeof(GameController).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(game, text);

        upgrades = Make<UpgradesManager>();
        // Index 0 is the Click tab, 1 Production and 2 Generator; the same index picks the
        // rowButtons entry and is what OpenTab returns.
        upgrades.UpgradeHandlers = new UpgradeHandler[3];
        for (int i = 0; i < 3; i++) {
            var handler = upgrades.UpgradeHandlers[i] = Make<UpgradeHandler>();
            handler.Upgrades = new List<Upgrades>();
            handler.UpgradesPrefab = Make<Upgrades>();
            handler.UpgradesPrefab.UpgradeButton = Make<Image>();
            handler.UpgradesPrefab.levelTxt = Make<TextMeshProUGUI>();
            handler.UpgradesPrefab.nameTxt = Make<TextMeshProUGUI>();
            handler.UpgradesPrefab.costText = Make<TextMeshProUGUI>();
            // Only the first tab's scroll starts active, matching the white Click title below, so
            // OpenTab gives 0 after loading.
            handler.UpgradesScroll = Make<ScrollRect>(i == 0);
            handler.UpgradesPanel = Make<Transform>();
        }

        prestige = Make<PrestigeManager>();
        prestige.PrestigeGainsText = Make<TextMeshProUGUI>();
        prestige.PrestigeCurrencyText = Make<TextMeshProUGUI>();
        prestige.PrestigeConfirmation = new GameObject();

        navigation = Make<Navigation>();
        navigation.clickUpgrdsSelected = new GameObject();
        navigation.prodUpgrdsSelcted = NewObject(false);
        navigation.gemUpgrdSelec = NewObject(false);
        navigation.clickUpgrdsTiteTxt = Title("Click", Color.white);
        navigation.prodUpgrdsTiteTxt = Title("Production", Color.gray);
        navigation.genUpgrdTitleText = Title("Generator", Color.gray);
        navigation.homeScreen = new GameObject();
        navigation.settingScreen = NewObject(false);

        behaviours = new MonoBehaviour[] { game, upgrades, prestige, navigation };
        // Every Awake runs before any Start, then one Update frame follows; the fields above are
        // set first because AddComponent here runs no Awake.
        Call("Awake");
        Call("Start");
        Call("Update");
    }

    static GameObject NewObject (bool active) {
        var gameObject = new GameObject();
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// The active flag goes to the new GameObject, which is how the hidden scrolls are made.
    /// </summary>
    static T Make<T> (bool active = true) where T : Component, new()
        => NewObject(active).AddComponent<T>();

    static TextMeshProUGUI Title (string text, Color color) {
        var title = Make<TextMeshProUGUI>();
        title.text = text;
        title.color = color;
        return title;
    }

    /// <summary>
    /// Looks the method up by name whether public or private; a behaviour without it is skipped by
    /// the null check.
    /// </summary>
    void Call (string method) {
        foreach (var behaviour in behaviours)
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
    }

    /// <summary>
    /// Index of the tab whose scroll is shown, or -1.
    /// </summary>
    int OpenTab ()
        => Array.FindIndex(upgrades.UpgradeHandlers, handler => handler.UpgradesScroll.gameObject.activeSelf);

    /// <summary>
    /// Does one command, then runs its frames (one, or S seconds of them for wait S) and tells what
    /// the screen shows.
    /// </summary>
    public string Run (string line) {
        // Splitting drops empty pieces, so "  buy   2 " reads as buy with argument 2; any words
        // after the second are ignored.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        int frames = 1;
        switch (words.FirstOrDefault()) {
            case "click": game.SpawnHuman(); break;
            case "tab": navigation.SwitchUPgrades(argument); break;
            case "screen": navigation.Navigate(argument); break;
            case "prestige": prestige.TogglePrestigeConfirm(); break;
            case "quit": navigation.QuitGame(); break;
            case "confirm":
                // Confirm only acts while the dialog is shown, as its button could only be pressed
                // then.
                if (!prestige.PrestigeConfirmation.activeSelf)
                    return "The prestige dialog is not shown.";
                prestige.Prestige();
                break;
            case "buy":
                int tab = OpenTab();
                // Refused when no tab is open or the argument is not an integer, out of range or a
                // hidden row; e.g. buy 1 right after loading is refused.
                if (tab < 0 || !int.TryParse(argument, out int row) || row < 0 || row >= upgrades.UpgradeHandlers[tab].Upgrades.Count
                    || !upgrades.UpgradeHandlers[tab].Upgrades[row].gameObject.activeSelf)
                    return $"No row {argument} is shown.";
                rowButtons[tab](upgrades.UpgradeHandlers[tab].Upgrades[row]);
                break;
            case "wait":
                if (!double.TryParse(argument, out double seconds) || seconds < 0)
                    return "wait takes seconds.";
                // With 0.02-second frames, wait 10 runs 500 Updates and wait 0 runs none.
                frames = (int)Math.Round(seconds / Time.deltaTime);
                break;
            default:
                // Unknown commands return the help and run no frame.
                return "Commands: click, tab Click|Production|Generator, buy N, screen Home|Settings, prestige, confirm, wait S, quit.";
        }
        for (int i = 0; i < frames; i++)
            Call("Update");
        return Screen();
    }

    public string Screen () {
        string screen = navigation.homeScreen.activeSelf ? "Home" : navigation.settingScreen.activeSelf ? "Settings" : "none";
        var titles = new[] { navigation.clickUpgrdsTiteTxt, navigation.prodUpgrdsTiteTxt, navigation.genUpgrdTitleText };
        // The open tab is named by the first white title; after tab with an unknown name none is
        // white, and this reads none.
        string whiteTitle = titles.FirstOrDefault(title => title.color == Color.white)?.text ?? "none";
        var lines = new List<string> {
            $"[{screen}] " + string.Join(" | ", gameTexts.Select(text => text.text)),
            $"{prestige.PrestigeGainsText.text.Replace('\n', ' ')} | {prestige.PrestigeCurrencyText.text} | dialog {(prestige.PrestigeConfirmation.activeSelf ? "open" : "closed")}",
            $"tab {whiteTitle}"
        };
        // Rows are listed only for an open tab and only while shown, as id, level, name and cost.
        int tab = OpenTab();
        if (tab >= 0)
            foreach (var row in upgrades.UpgradeHandlers[tab].Upgrades.Where(row => row.gameObject.activeSelf))
                lines.Add($"  {row.upgradeID}: level {row.levelTxt.text} | {row.nameTxt.text} | {row.costText.text}");
        return string.Join("\n", lines);
    }
}
