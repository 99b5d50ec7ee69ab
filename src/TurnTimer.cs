/*
 * Counts down turnTime seconds while running and shows the remaining time with two decimals. When
 * it reaches zero it asks the TurnController on gameController to end the turn, and that
 * controller calls ResetTurnTimer to start the next count.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnTimer : MonoBehaviour
{

    public float turnTime = 60f;

    public bool isTimerRunning;
    public float turnTimeRemaining;
    public Text turnTimerCounter;

    public GameObject gameController;

    // Update is called once per frame
    void Update()
    {
        if (isTimerRunning == true)
        {
            // turn timer count down
            turnTimeRemaining -= Time.deltaTime;

            // text display of timer
            turnTimerCounter.text = "Time left: " + turnTimeRemaining.ToString("F2");

            // This check repeats every frame until ResetTurnTimer refills the time.
            if (turnTimeRemaining <= 0)
            {
                gameController.GetComponent<TurnController>().EndTurnWrapper();
                Debug.Log("Turn Ended");
            }
        }
    }

    public void StartTurnTimer()
    {
        isTimerRunning = true;
    }

    public void ResetTurnTimer()
    {
        turnTimeRemaining = turnTime;
    }
}
