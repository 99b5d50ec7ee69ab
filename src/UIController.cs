/*
 * Switches the menu between its main, customisation and settings panels by toggling which canvas
 * is active, and loads scene index 1 to start play. The background canvas is enabled in Start and
 * never hidden here, while each panel handler turns on exactly one of the other three.
 */
using UnityEngine;

using UnityEngine.SceneManagement;


public class UIController : MonoBehaviour
{
    public GameObject canvasBackground;
    public GameObject canvasMainMenu;
    public GameObject canvasCustomisation;
    public GameObject canvasSettings;

    public GameObject[] characters;
    public GameObject player1Character;
    public GameObject player2Character;

    void Start()
    {
        canvasBackground.SetActive(true);
        canvasMainMenu.SetActive(true);
        canvasCustomisation.SetActive(false);
        canvasSettings.SetActive(false);
    }

    void Update()
    {
        
    }

    public void StartGame()
    {
        // Index 1 follows the scene order in the build settings, not a scene name.
        SceneManager.LoadScene(1);
    }

    public void Customisation()
    {
        canvasMainMenu.SetActive(false);
        canvasCustomisation.SetActive(true);
        canvasSettings.SetActive(false);
    }

    public void Settings()
    {
        canvasMainMenu.SetActive(false);
        canvasCustomisation.SetActive(false);
        canvasSettings.SetActive(true);
    }

    public void QuitGame()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }

    public void MenuBack()
    {
        canvasMainMenu.SetActive(true);
        canvasCustomisation.SetActive(false);
        canvasSettings.SetActive(false);
    }

    public void SaveCustomisation()
    {
    }
    public void CharacterSelection()
    {

    }

    public void SaveSettings()
    {
    }

    public void MasterVolumeController()
    {
    }

    public void MusicVolumeController()
    {

    }
}
