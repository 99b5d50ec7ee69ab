// The host's part of the game, on the UnityEngine stand-in: builds the two scenes in code, runs
// their frames, and turns typed commands into key presses, button clicks and slider moves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds the menu and game scenes in code, wires the game's components to the objects they need,
/// and turns console lines into engine input. Open resets Host, makes the player and weapon prefabs
/// once, registers Menu and Game as scenes 0 and 1, and runs a first frame, so it must run before
/// Command or Screen. Each scene build clears and refills the controls table, so a command word
/// reaches only a button or slider of the loaded scene. Command applies one input, runs 2 seconds
/// of frames and returns Screen, which reads the menu fields or the game fields depending on
/// Host.Scene.
/// </summary>
public static class Play
{
    // the open scene's buttons and sliders: the command, the object that must be shown, what it does
    static readonly List<(string command, GameObject shown, Action<float> use)> controls =
        new List<(string, GameObject, Action<float>)>();
    /// <summary>
    /// Made once in Open and handed to the TurnController at every game scene build; MakeAsset
    /// keeps them out of the scene, so they act only as templates.
    /// </summary>
    static GameObject player1Prefab, player2Prefab;
    /// <summary>
    /// Screen reads menu and mixer only while Host.Scene is 0, and turns and dice otherwise,
    /// because each pair is reassigned only when its own scene is built.
    /// </summary>
    static UIController menu;
    static AudioMixer mixer;
    static TurnController turns;
    static Dice dice;

    public static void Main()
    {
        Open();
        Console.WriteLine(Screen());
        string line;
        // quit, where no button has that name, closes the window
        while (!Host.QuitCalled && (line = Console.ReadLine()) != null && !(line == "quit" && Host.Scene != 0))
        {
            // The loop also ends when input runs out or when Application.Quit has set QuitCalled.
            Console.WriteLine(Command(line));
        }
    }

    // a new run: the prefab assets, then the main menu and its first frame
    public static void Open()
    {
        // With the invariant culture, float.TryParse reads "0.5" with a dot and the "0.##" format
        // writes one, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Reset must come before the prefabs are made, because it clears the stored Resources
        // assets and would drop the new weapons.
        Host.Reset();
        player1Prefab = Player(1);
        player2Prefab = Player(2);
        // The weapons are stored under Prefabs/Weapons so Resources.LoadAll can find them, while
        // the players get no folder and are reached only through the prefab fields.
        Weapon("Bomb");
        Weapon("ThrowingKnife");
        // Index 0 is the menu and 1 the game, so SceneManager.LoadScene(1) builds Game at the end
        // of the frame that asks for it.
        Host.Scenes = new Action[] { Menu, Game };
        Host.LoadScene(0);
        // This frame runs Start on the menu's behaviours before the first Screen is printed.
        Host.Frame();
    }

    // one typed command, then 2 seconds of frames; gives what the screen shows
    public static string Command(string line)
    {
        // Runs of spaces are dropped, so "master   0.1" still gives two words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.FirstOrDefault() ?? "";
        float value = 0;
        // number is true only for exactly two words with a parsable second word; otherwise value
        // stays 0, and that 0 is what buttons receive.
        bool number = words.Length == 2 && float.TryParse(words[1], out value);
        var control = controls.FirstOrDefault(c => c.command == name);
        if (name == "wait" && number)
        {
            // The 2 seconds at the end still follow, so "wait 60" runs 3600 + 120 frames.
            Host.Run(value);
        }
        else if (words.Length == 1 && Enum.GetNames<KeyCode>().Contains(name))
        {
            // The key counts as pressed in this one frame only, since Frame clears the keys at its
            // end and the 120 frames after it have none.
            Host.Frame(Enum.Parse<KeyCode>(name));
        }
        else if (control.command == null || (control.shown.GetComponent<Slider>() != null ? !number : words.Length != 1))
        {
            // A slider needs exactly a word and a number, and a button exactly one word, so
            // "master" alone or "start 1" fall through to here.
            return "unknown command: " + line;
        }
        else if (!control.shown.activeInHierarchy)
        {
            // The object is hidden when its panel is inactive, e.g. start after settings has
            // hidden the Main Menu panel.
            return name + " is not shown";
        }
        else
        {
            // Buttons ignore the value, while sliders pass it straight to the volume setter.
            control.use(value);
        }
        // 120 frames of 1/60 s let moves and coroutines finish; a scene load that the control
        // asked for happens at the end of the first of them, and while timeScale is 0 these frames
        // advance no game time.
        Host.Run(2);
        return Screen();
    }

    public static string Screen()
    {
        if (Host.Scene == 0)
        {
            // GetFloat leaves 0 when the mixer has no entry yet, so both levels read 0 dB until a
            // slider is moved.
            mixer.GetFloat("Master", out float master);
            mixer.GetFloat("Music", out float music);
            // The fixed order gives a fixed text, e.g. "Background, Settings"; inactive panels are
            // left out.
            var panels = new[] { menu.canvasBackground, menu.canvasMainMenu, menu.canvasCustomisation, menu.canvasSettings };
            return "menu: " + string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name))
                + " | Master " + master.ToString("0.##") + " dB, Music " + music.ToString("0.##") + " dB";
        }
        HealthUI health = turns.GetComponent<HealthUI>();
        var winScreens = new[] { turns.winScreen1, turns.winScreen2 }.Where(w => w.activeInHierarchy).Select(w => w.name);
        // sprite?.name gives an empty text between the brackets until the dice has set a face.
        return turns.currentPlayerDisplay.text + " | " + turns.GetComponent<TurnTimer>().turnTimerCounter.text
            + " | " + dice.diceValueText.text + " (" + dice.spriteChanger.GetComponent<Image>().sprite?.name + ")"
            + " | health " + health.healthSlider1.value + " " + health.healthSlider2.value
            + " | " + Describe(turns.player1) + " | " + Describe(turns.player2)
            + " | win screen: " + (winScreens.Any() ? string.Join(", ", winScreens) : "none")
            + (Time.timeScale == 0 ? " | time stopped" : "");
    }

    static string Describe(GameObject player)
    {
        // Through Object's == operator, a destroyed player compares equal to null here, so it is
        // described as "no player".
        if (player == null)
        {
            return "no player";
        }
        // The ?. covers a container not yet assigned, and "weapons?.Length > 0" is false when
        // weapons is null; only the first weapon found is named.
        var weapons = player.GetComponent<PlayerPickup>().weaponContainer?.GetComponentsInChildren<WeaponController>();
        return player.name + " at node " + player.GetComponent<NodeMoveController>().nodePosition
            + ", " + (weapons?.Length > 0 ? weapons[0].gameObject.name : "no weapon") + (player.activeInHierarchy ? "" : ", hidden");
    }

    static void Menu()
    {
        controls.Clear();
        menu = new GameObject("UI Controller").AddComponent<UIController>();
        menu.canvasBackground = new GameObject("Background");
        menu.canvasMainMenu = new GameObject("Main Menu");
        menu.canvasCustomisation = new GameObject("Customisation");
        menu.canvasSettings = new GameObject("Settings");
        // Four buttons sit on the Main Menu panel, but back sits on Background, which stays shown,
        // so back works from every panel.
        Control("start", menu.canvasMainMenu, v => menu.StartGame());
        Control("customise", menu.canvasMainMenu, v => menu.Customisation());
        Control("settings", menu.canvasMainMenu, v => menu.Settings());
        Control("quit", menu.canvasMainMenu, v => menu.QuitGame());
        Control("back", menu.canvasBackground, v => menu.MenuBack());
        // A new mixer at every menu build means the levels read 0 dB again after any return to the
        // menu.
        mixer = new AudioMixer();
        VolumeController volume = new GameObject("Volume Controller").AddComponent<VolumeController>();
        volume.masterMixer = mixer;
        // The Slider component only marks the control as numeric for Command; the typed value goes
        // to SetLevelMaster and is not stored in the slider.
        Control("master", menu.canvasSettings, volume.SetLevelMaster).AddComponent<Slider>();
        Control("music", menu.canvasSettings, volume.SetLevelMusic).AddComponent<Slider>();
    }

    static void Game()
    {
        controls.Clear();
        // The tag lets the tests find this object through FindGameObjectWithTag.
        GameObject gameController = new GameObject("Game Controller") { tag = "GameController" };
        turns = gameController.AddComponent<TurnController>();
        HealthUI health = gameController.AddComponent<HealthUI>();
        TurnTimer timer = gameController.AddComponent<TurnTimer>();
        // HealthUI and TurnTimer both point at the controller object that also holds
        // TurnController.
        health.gameController = timer.gameController = gameController;
        turns.playersAlive = 2;
        turns.player1prefab = player1Prefab;
        turns.player2prefab = player2Prefab;
        // The start points have no parent, one unit up and one unit to either side of the track's
        // line along x.
        turns.player1Start = Child("Player 1 Start", null, new Vector3(0, 1, -1)).transform;
        turns.player2Start = Child("Player 2 Start", null, new Vector3(0, 1, 1)).transform;
        turns.mainCamera = new GameObject("Main Camera");
        GameObject canvas = turns.canvas = new GameObject("Canvas");
        turns.currentPlayerDisplay = Child("Current Player", canvas).AddComponent<Text>();
        turns.gameStateDisplay = Child("Game State", canvas).AddComponent<Text>();
        timer.turnTimerCounter = Child("Turn Timer", canvas).AddComponent<Text>();
        health.healthSlider1 = Child("Player 1 Health", canvas).AddComponent<Slider>();
        health.healthSlider2 = Child("Player 2 Health", canvas).AddComponent<Slider>();
        // The game's own start button; reaching it takes a second "start" after the menu's start
        // has loaded this scene.
        turns.startGameButton = Control("start", canvas, v => turns.StartGame());
        turns.endTurnButton = Control("end", canvas, v => turns.EndTurnWrapper());
        turns.winScreen1 = Child("Player 1 Wins", canvas);
        turns.winScreen2 = Child("Player 2 Wins", canvas);
        // Both win screens start hidden, so Screen reports "none" until one is shown.
        turns.winScreen1.SetActive(false);
        turns.winScreen2.SetActive(false);

        dice = new GameObject("Dice") { tag = "Dice" }.AddComponent<Dice>();
        dice.dice1 = new Sprite { name = "dice1" };
        dice.dice2 = new Sprite { name = "dice2" };
        dice.dice3 = new Sprite { name = "dice3" };
        dice.dice4 = new Sprite { name = "dice4" };
        dice.dice5 = new Sprite { name = "dice5" };
        dice.dice6 = new Sprite { name = "dice6" };
        dice.spriteChanger = Child("Dice Face", canvas);
        dice.spriteChanger.AddComponent<Image>();
        dice.diceValueText = Child("Dice Value", canvas).AddComponent<Text>();

        // the track: 12 nodes 2 apart, every fourth from the third an item node
        GameObject track = new GameObject("Node Controller") { tag = "Node Controller" };
        track.AddComponent<NodeController>();
        for (int i = 0; i < 12; i++)
        {
            // Nodes sit at x = 0, 2, …, 22 under the Node Controller, each with a default 0.5
            // radius collider and no rigidbody, so they touch only objects that have one.
            GameObject node = Child("Node " + i, track, new Vector3(2 * i, 0, 0));
            node.AddComponent<SphereCollider>();
            if (i % 4 == 2)
            {
                node.tag = "NodeItem";
            }
        }
    }

    // a player prefab, its weapon container above the head, outside its collider
    static GameObject Player(int id)
    {
        // The tag carries the id, e.g. "Player 2", as does the weapon container's tag, e.g.
        // WeaponContainer2.
        GameObject player = new GameObject("Player " + id) { tag = "Player " + id };
        Unit unit = player.AddComponent<Unit>();
        unit.playerID = id;
        unit.playerName = "Player " + id;
        player.AddComponent<NodeMoveController>();
        player.AddComponent<PlayerPickup>();
        player.AddComponent<Rigidbody>();
        Child("Weapon Container", player, new Vector3(0, 1.5f, 0)).tag = "WeaponContainer" + id;
        // MakeAsset takes the player and its container out of the scene, so the template runs no
        // Start or Update and only Instantiate'd copies play.
        Host.MakeAsset(player);
        return player;
    }

    static void Weapon(string type)
    {
        // The projectile asset gets no folder; it is reached only through the weapon's
        // projectilePrefab.
        GameObject projectile = new GameObject(type + " Projectile");
        projectile.AddComponent<ProjectileController>().projectileType = type;
        projectile.AddComponent<Rigidbody>();
        projectile.AddComponent<SphereCollider>().radius = 0.2f;
        Host.MakeAsset(projectile);
        GameObject weapon = new GameObject(type) { tag = "Weapon" };
        weapon.AddComponent<WeaponController>().projectilePrefab = projectile;
        // This call stores the weapon under Prefabs/Weapons, where Resources.LoadAll finds it,
        // e.g. by name "Bomb".
        Host.MakeAsset(weapon, "Prefabs/Weapons");
    }

    static GameObject Child(string name, GameObject parent, Vector3 position = new Vector3())
    {
        GameObject child = new GameObject(name);
        // The parent is set before the position, so the given position is taken as world
        // coordinates; a null parent leaves a root object.
        child.transform.parent = parent?.transform;
        child.transform.position = position;
        return child;
    }

    /// <summary>
    /// The object is returned so callers can add a Slider or keep it as a button field, and its
    /// active state is what Command checks.
    /// </summary>
    static GameObject Control(string command, GameObject panel, Action<float> use)
    {
        GameObject shown = Child(command, panel);
        controls.Add((command, shown, use));
        return shown;
    }
}
