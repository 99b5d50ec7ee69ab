using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// script used to manage turns of both players 
public class TurnController : MonoBehaviour
{
    // prefabs and their transforms, used to spawn in the player arrows
    // and when they respawn
    public GameObject player1prefab, player2prefab;
    /// <summary>
    /// Each player is spawned as a child of its start transform and detached in Unit.SetupUnits.
    /// </summary>
    public Transform player1Start, player2Start;

    // player objects and their unit scripts
    // player1,2,3,4 * are declared for dynamic scaling up to 4 players
    [HideInInspector] public GameObject player1, player2, player3, player4;
    [HideInInspector] public Unit player1Unit, player2Unit;

    public int currentTurn = 1;
    [HideInInspector] public int currentPlayer;
    public int totalPlayers;
    public int playersAlive;

    public GameObject startGameButton;
    public GameObject endTurnButton;

    // bool triggered when the turn ends
    public bool endTurn = false;

    // controls whether or not the game is paused
    private bool pauseState;

    // the running turn loop, kept so EndGame can stop it
    private Coroutine turnRoutine;

    //text displays
    // these are used to inform which players turn it is and be involved in game logic directly
    public Text currentPlayerDisplay;
    public Text gameStateDisplay;
    public GameObject winScreen1,winScreen2;

    public GameObject canvas;

    public GameObject mainCamera;

    /// <summary>
    /// Runs before StartGame has spawned anyone; currentPlayer is 0 then, so the camera code is
    /// skipped.
    /// </summary>
    void Update()
    {
        // set camera to follow player
        if (currentPlayer == 1)
        {
            // Camera sits 5 up and 10 behind the active player, and is moved every frame.
            mainCamera.transform.position = player1.transform.position + new Vector3(0, 5, -10);
        }
        else if (currentPlayer == 2)
        {
            mainCamera.transform.position = player2.transform.position + new Vector3(0, 5, -10);
        }

        // pause function
        // changes the time to 0 when paused and back to 1 to unpause the game
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Time.timeScale 0 stops deltaTime-driven motion, WaitForSeconds and the turn timer,
            // but this Update still reads Escape.
            if (pauseState == false)
            {
                Debug.Log("Game Paused");
                pauseState = true;
                Time.timeScale = 0;
            }
            else if (pauseState == true)
            {
                Debug.Log("Game Unpaused");
                pauseState = false;
                Time.timeScale = 1;
            }
        }

        // item and weapon get controls
        if (Input.GetKeyDown(KeyCode.I))
        {
            if (currentPlayer == 1 && player1.GetComponent<PlayerPickup>().isNodeNew == true)
            {
                player1.GetComponent<PlayerPickup>().isNodeNew = false;
                player1.GetComponent<PlayerPickup>().RandomItemWeapon();
            }
            else if (currentPlayer == 2 && player2.GetComponent<PlayerPickup>().isNodeNew == true)
            {
                player2.GetComponent<PlayerPickup>().isNodeNew = false;
                player2.GetComponent<PlayerPickup>().RandomItemWeapon();
            }
        }

        // end turn control
        if (Input.GetKeyDown(KeyCode.E))
        {
            // Ending a turn only sets a flag; the running turn coroutine sees it on its next
            // frame.
            EndTurnWrapper();
        }

        // check win condition
        if (playersAlive == 1)
        {
            if (player1 != null)
            {
                winScreen1.SetActive(true);
            }
            if (player2 != null)
            {
                winScreen2.SetActive(true);
            }
            if (player3 != null)
            {
                winScreen1.SetActive(true);
            }
            if (player4 != null)
            {
                winScreen1.SetActive(true);
            }
        }
    }

    void Start() 
    {
        
        startGameButton.SetActive(true);
        canvas.SetActive(true);
    }
    
    // set up stuff
    public void StartGame()
    {
        // instatiate players at their start node
        player1 = Instantiate(player1prefab, player1Start);
        player2 = Instantiate(player2prefab, player2Start);
        player1.transform.position = player1Start.position;
        player2.transform.position = player2Start.position;

        player1Unit = player1.GetComponent < Unit > ();
        player2Unit = player2.GetComponent < Unit > ();

        player1Unit.SetupUnits();
        player2Unit.SetupUnits();

        GetComponent<HealthUI>().SetupHealtbars();
        
        GetComponent<TurnTimer>().StartTurnTimer();

        startGameButton.SetActive(false);
        Debug.Log("Game started");

        // The loop below alternates the two player turns until EndGame stops it.
        turnRoutine = StartCoroutine(TurnRoutine());

        // playersAlive is not set in the shown code before this, so totalPlayers takes whatever
        // value it holds.
        totalPlayers = playersAlive;
    }

    IEnumerator TurnRoutine()
    {
        while (true)
        {
            Debug.Log("Round " + currentTurn + " started.");

            // Each half-turn clears endTurn, refills the timer and resets both players' move, item
            // and pickup flags before handing over control.
            endTurn = false;
            GetComponent<TurnTimer>().ResetTurnTimer();

            // set has moved to false so players can move this turn
            if (player1 != null)
            {
                player1.GetComponent<NodeMoveController>().hasMoved = false;
                player1.GetComponent<NodeMoveController>().hasUsedItem = false;
            }
            if (player2 != null)
            {
                player2.GetComponent<NodeMoveController>().hasMoved = false;
                player2.GetComponent<NodeMoveController>().hasUsedItem = false;
            }

            // set player 1 and 2s is new node to true so they can get a new weapon
            // weapons are retrieved at the item nodes on the track, redundant to do it every turn maybe
            if (player1 != null)
            {
                player1.GetComponent<PlayerPickup>().isNodeNew = true;
            }
            if (player2 != null)
            {
                player2.GetComponent<PlayerPickup>().isNodeNew = true;
            }


            if (player1 != null)
            {
                //trigger routine for turn 1
                // turn1 and 2 are wrapped in a statement that will be disabled if 
                // a player is dead, we had a problem with death systems so i wrapped
                // it in this if statement to work around it
                yield return StartCoroutine(Player1Turn());
            }

            endTurn = false;
            GetComponent<TurnTimer>().ResetTurnTimer();

             // set has moved to false so players can move this turn
            if (player1 != null)
            {
                player1.GetComponent<NodeMoveController>().hasMoved = false;
                player1.GetComponent<NodeMoveController>().hasUsedItem = false;
            }
            if (player2 != null)
            {
                player2.GetComponent<NodeMoveController>().hasMoved = false;
                player2.GetComponent<NodeMoveController>().hasUsedItem = false;
            }

            // set player 1 and 2s is new node to true so they can get a new weapon
            // weapons are retrieved at the item nodes on the track, redundant to do it every turn maybe
            if (player1 != null)
            {
                player1.GetComponent<PlayerPickup>().isNodeNew = true;
            }
            if (player2 != null)
            {
                player2.GetComponent<PlayerPickup>().isNodeNew = true;
            }

            if (player2 != null)
            {
                //trigger routine for turn 2
                yield return StartCoroutine(Player2Turn());
            }

            endTurn = false;
            // A round counts as over only once both players' turns have finished.
            currentTurn++;
        }
    }

    /// <summary>
    /// Waits one frame at a time until endTurn is set by the E key, a button or the timer.
    /// </summary>
    IEnumerator Player1Turn()
    {
        currentPlayer = 1;
        Debug.Log("Player " + currentPlayer.ToString() + "'s turn");

        currentPlayerDisplay.text = "Player " + currentPlayer.ToString() + "'s turn";

        while (true)
        {
            if (endTurn)
            {
                yield break;
            }
            else
            {
                yield return null;
            }
        }
    }

    IEnumerator Player2Turn()
    {
        currentPlayer = 2;
        Debug.Log("Player " + currentPlayer.ToString() + "'s turn");

        currentPlayerDisplay.text = "Player " + currentPlayer.ToString() + "'s turn";
        while (true)
        {
            if (endTurn)
            {
                yield break;
            }
            else
            {
                yield return null;
            }
        }
    }
    /// <summary>
    /// Safe to call from UI buttons, key presses or the timer because it only sets a flag.
    /// </summary>
    public void EndTurnWrapper()
    {
        // unity doesnt like a coroutine being called multiple times unless
        // its in an update function, using the background update we used for testing actions from the editor 
        // would need a function for every single action if we tried to call a corroutine for the 
        // end turn button which was called in the background update, so we used this void function which
        // can be used to call all the actions we wanted;

        endTurn = true;
    }

    // win condition code is here
    public void EndGameWrapper(int player)
    {
        StartCoroutine(EndGame(player));
    }

    /// <summary>
    /// Reaching the end node triggers this; player is the ID that reached it, and win screen 1 or 2
    /// is chosen by it.
    /// </summary>
    IEnumerator EndGame(int player)
    {
        // stops the running turn loop and its timer, so unpausing does not hand turns to the
        // hidden players
        StopCoroutine(turnRoutine);
        GetComponent<TurnTimer>().isTimerRunning = false;

        // Hiding both players stops their Update, so EndGameWrapper is not triggered again from
        // the finish node.
        player1.SetActive(false);
        player2.SetActive(false);

        if (player == 1)
        {
            Debug.Log("Player 1 has died");
            winScreen1.SetActive(true);
            pauseState = true;
            Time.timeScale = 0;
        }
        else if (player == 2)
        {
            Debug.Log("Player 2 has died");
            winScreen2.SetActive(true);
            pauseState = true;
            Time.timeScale = 0;
        }

        yield return null;
    }
}
