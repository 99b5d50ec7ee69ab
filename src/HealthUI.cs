/*
 * Copies the current health of the objects tagged Player 1 and Player 2 from their Unit components
 * into two sliders. SetupHealtbars and UpdateHealthbars do the same work, and both re-read health
 * from the scene on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthUI: MonoBehaviour 
{
    public GameObject gameController;

    [SerializeField] public int player1CurHealth;
    [SerializeField] public int player2CurHealth;

    // Health sliders
    public Slider healthSlider1;
    public Slider healthSlider2;

    public void SetupHealtbars()
    {
        player1CurHealth = GameObject.FindGameObjectWithTag("Player 1").GetComponent<Unit>().curHealth;
        player2CurHealth = GameObject.FindGameObjectWithTag("Player 2").GetComponent<Unit>().curHealth;

        UpdateHealthbars();
    }

    // funtion to make it easier to update healtbars in the turn controller
    public void UpdateHealthbars()
    {
        // Both tagged players must exist in the scene whenever this runs.
        player1CurHealth = GameObject.FindGameObjectWithTag("Player 1").GetComponent<Unit>().curHealth;
        player2CurHealth = GameObject.FindGameObjectWithTag("Player 2").GetComponent<Unit>().curHealth;

        healthSlider1.value = player1CurHealth;
        healthSlider2.value = player2CurHealth;
        Debug.Log("UpdateHealthbars() Successful");
    }
}
