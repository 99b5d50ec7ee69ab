/*
 * Each test starts from a fresh Open, drives the game with Play.Command exactly as a console line
 * would, and checks the returned screen text or reads the scene's components directly. Helpers
 * find the TurnController by its tag, read a player's node index and its weapons, and load weapon
 * prefabs by name from Resources. Some tests call PlayerPickup.Equip themselves to choose a weapon
 * instead of picking one up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Drives the game through play's scenes and typed commands. The UnityEngine stand-in's state is
// static, so all tests stand in this one class and run one at a time.
public class GameTests
{
    public GameTests()
    {
        Play.Open();
        Time.timeScale = 1;
    }

    static TurnController StartGame()
    {
        // The first start is the menu button, whose scene load happens during its 2 seconds of
        // frames; the second is the game's start button, which exists only after that load.
        Play.Command("start");
        Play.Command("start");
        return GameObject.FindGameObjectWithTag("GameController").GetComponent<TurnController>();
    }

    static int Node(GameObject player) => player.GetComponent<NodeMoveController>().nodePosition;

    static WeaponController[] Weapons(GameObject player) =>
        player.transform.GetComponentsInChildren<WeaponController>();

    static GameObject WeaponPrefab(string name) =>
        Resources.LoadAll<GameObject>("Prefabs/Weapons").First(w => w.name == name);

    [Fact]
    public void MenuShowsOnePanelAtATimeAndLoadsTheGame()
    {
        // Both levels read 0 dB because the new mixer has no entries yet.
        Assert.Equal("menu: Background, Main Menu | Master 0 dB, Music 0 dB", Play.Screen());
        Assert.StartsWith("menu: Background, Customisation |", Play.Command("customise"));
        Assert.StartsWith("menu: Background, Main Menu |", Play.Command("back"));
        Assert.StartsWith("menu: Background, Settings |", Play.Command("settings"));
        // Settings hides the Main Menu panel, so its start button is refused.
        Assert.Equal("start is not shown", Play.Command("start"));
        Play.Command("back");
        // Quit only sets QuitCalled; Command does not check it, so the start that follows still
        // loads the game.
        Play.Command("quit");
        Assert.True(Host.QuitCalled);

        Play.Command("start");
        Assert.Equal(1, Host.Scene);
        Assert.NotNull(GameObject.FindGameObjectWithTag("GameController"));
    }

    [Fact]
    public void VolumeSlidersSetTheMixerInDecibels()
    {
        Play.Command("settings");
        Play.Command("master 0.1");
        // The expected texts match 20·log10 of the slider value: 0.1 gives -20 and 0.5 gives
        // -6.0206, printed as -6.02 by the "0.##" format.
        Assert.EndsWith("Master -20 dB, Music -6.02 dB", Play.Command("music 0.5"));
        // A slider needs a parsable number, so "loud" makes the line unknown.
        Assert.StartsWith("unknown command", Play.Command("master loud"));
    }

    [Fact]
    public void StartGamePlacesThePlayersAndStartsPlayer1sTurn()
    {
        TurnController turns = StartGame();
        HealthUI health = turns.GetComponent<HealthUI>();
        TurnTimer timer = turns.GetComponent<TurnTimer>();

        Assert.True(turns.player1.transform.position == turns.player1Start.position);
        Assert.True(turns.player2.transform.position == turns.player2Start.position);
        Assert.Equal(new float[] { 10, 10 }, new[] { health.healthSlider1.value, health.healthSlider2.value });
        Assert.True(timer.isTimerRunning);
        // 58.00 is left because the start command's own 2 seconds of frames have already counted
        // down.
        Assert.Equal("Time left: 58.00", timer.turnTimerCounter.text);
        Assert.Equal("Player 1's turn", turns.currentPlayerDisplay.text);
        // The camera sits 5 up and 10 behind player 1.
        Assert.True(turns.mainCamera.transform.position == turns.player1.transform.position + new Vector3(0, 5, -10));
        Assert.False(turns.startGameButton.activeInHierarchy);
        Assert.Equal("start is not shown", Play.Command("start"));
    }

    [Fact]
    public void RollingMovesThePlayerByTheDiceOncePerTurn()
    {
        TurnController turns = StartGame();
        Dice dice = GameObject.FindGameObjectWithTag("Dice").GetComponent<Dice>();

        Play.Command("T");
        int rolled = dice.diceValue;
        Sprite[] faces = { dice.dice1, dice.dice2, dice.dice3, dice.dice4, dice.dice5, dice.dice6 };
        Assert.Equal("Dice Rolled: " + rolled, dice.diceValueText.text);
        Assert.Same(faces[rolled - 1], dice.spriteChanger.GetComponent<UnityEngine.UI.Image>().sprite);
        // The players start at node 0, so after one roll the node index equals the number rolled.
        Assert.Equal(rolled, Node(turns.player1));
        Transform node = GameObject.FindGameObjectWithTag("Node Controller").GetComponent<NodeController>().childNodeList[rolled];
        // A player stands one unit above the node it reached.
        Assert.True(turns.player1.transform.position == node.position + new Vector3(0, 1, 0));

        // A second roll in the same turn moves neither player.
        Play.Command("T");
        Assert.Equal(rolled, Node(turns.player1));
        Assert.Equal(0, Node(turns.player2));
    }

    [Fact]
    public void TurnsEndByKeyButtonAndTimer()
    {
        TurnController turns = StartGame();

        // After E, player 2's new turn shows 58.00, since the command's 2 seconds have passed.
        Assert.StartsWith("Player 2's turn | Time left: 58.00", Play.Command("E"));
        Assert.StartsWith("Player 1's turn", Play.Command("end"));
        Assert.Equal(2, turns.currentTurn);
        // Player 1's turn after end has about 58 seconds left, and 60 waited plus 2 more exceed
        // them, so the timer hands the turn to player 2.
        Assert.StartsWith("Player 2's turn", Play.Command("wait 60"));
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        TurnController turns = StartGame();
        Text timerText = turns.GetComponent<TurnTimer>().turnTimerCounter;

        // With timeScale 0, each frame's deltaTime is 0, so the timer text stays as it was through
        // wait 5.
        Assert.EndsWith("| time stopped", Play.Command("Escape"));
        string frozen = timerText.text;
        Play.Command("wait 5");
        Assert.Equal(frozen, timerText.text);

        Play.Command("Escape");
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(frozen, timerText.text);
    }

    [Fact]
    public void PickingUpGivesOneWeaponATurn()
    {
        TurnController turns = StartGame();

        Play.Command("I");
        WeaponController weapon = Assert.Single(Weapons(turns.player1));
        Play.Command("I");
        // A second pickup in the same turn leaves the very same weapon as the only one.
        Assert.Same(weapon, Assert.Single(Weapons(turns.player1)));
        Assert.Empty(Weapons(turns.player2));
    }

    [Fact]
    public void FiringHurtsTheOtherPlayerAndABombPushesBack()
    {
        TurnController turns = StartGame();
        Unit target = turns.player2Unit;
        PlayerPickup pickup = turns.player1.GetComponent<PlayerPickup>();
        pickup.getContainers();

        // a bomb at the first node cannot push below it
        pickup.Equip(WeaponPrefab("Bomb"), "Weapon");
        Play.Command("F");
        Assert.Equal(9, target.curHealth);
        Assert.Equal(9, turns.GetComponent<HealthUI>().healthSlider2.value);
        Assert.Equal(0, Node(turns.player2));
        Assert.Empty(Weapons(turns.player1));
        Assert.Equal(10, turns.player1Unit.curHealth);

        // Player 2 rolls in its own turn, then E hands the turn back to player 1 for the next
        // shots.
        Play.Command("E");
        Play.Command("T");
        int reached = Node(turns.player2);
        Play.Command("E");

        pickup.Equip(WeaponPrefab("ThrowingKnife"), "Weapon");
        Play.Command("F");
        Assert.Equal(8, target.curHealth);
        // A knife hurts but leaves player 2 on the node it reached.
        Assert.Equal(reached, Node(turns.player2));

        pickup.Equip(WeaponPrefab("Bomb"), "Weapon");
        Play.Command("F");
        Assert.Equal(7, target.curHealth);
        // The bomb this time moves player 2 one node back, since it is no longer on the first
        // node.
        Assert.Equal(reached - 1, Node(turns.player2));
    }

    [Fact]
    public void ReachingTheLastNodeWinsAndStopsTheGame()
    {
        TurnController turns = StartGame();

        // T and E alternate, giving each player a roll per turn, until a win stops time or 40
        // commands have run.
        for (int i = 0; i < 40 && Time.timeScale != 0; i++)
        {
            Play.Command(i % 2 == 0 ? "T" : "E");
        }

        Assert.Equal(0, Time.timeScale);
        // Node 11 is the last of the 12, so whoever sits there is the winner.
        int winner = Node(turns.player1) == 11 ? 1 : 2;
        Assert.Equal(11, Node(winner == 1 ? turns.player1 : turns.player2));
        Assert.True((winner == 1 ? turns.winScreen1 : turns.winScreen2).activeInHierarchy);
        Assert.False(turns.player1.activeInHierarchy || turns.player2.activeInHierarchy);
    }

    [Fact]
    public void APlayersDeathShowsTheWinScreen()
    {
        TurnController turns = StartGame();

        // Each round player 1 picks up, fires and ends, then player 2 ends; with 1 health lost per
        // hit, player 2's 10 health reaches 0 by the tenth round.
        for (int round = 0; round < 10; round++)
        {
            Assert.False(turns.winScreen1.activeInHierarchy);
            Play.Command("I");
            Play.Command("F");
            Play.Command("E");
            Play.Command("E");
        }

        Assert.Equal(0, turns.player2Unit.curHealth);
        Assert.Equal(1, turns.playersAlive);
        Assert.True(turns.winScreen1.activeInHierarchy);
    }

    [Fact]
    public void Player1sDeathShowsPlayer2sWinScreenAndPlayer2PlaysOn()
    {
        TurnController turns = StartGame();

        // The first E gives the turn to player 2, so here player 2 is the one who fires each
        // round.
        Play.Command("E");
        for (int round = 0; round < 10; round++)
        {
            Play.Command("I");
            Play.Command("F");
            Play.Command("E");
            Play.Command("E");
        }

        // A destroyed player compares equal to null through Object's == operator, so this holds
        // once player 1 is gone.
        Assert.True(turns.player1 == null);
        Assert.True(turns.winScreen2.activeInHierarchy);
        Assert.False(turns.winScreen1.activeInHierarchy);
        Assert.Equal(12, turns.currentTurn);
        Assert.Equal("Player 2's turn", turns.currentPlayerDisplay.text);
    }
}
