using UnityEngine;

public class Unit : MonoBehaviour
{
    // player health ints
    public int maxHealth = 10;
    public int curHealth = 10;

    public int playerID;
    public string playerName;

    // main game loop script
    GameObject gameController;
    private CharacterController charController;

    // Start is called before the first frame update
    void Start()
    {
        // gameController is only assigned in SetupUnits, so a unit started before that throws a
        // NullReferenceException here.
        gameController.GetComponent<TurnController>().totalPlayers++;
    }

    // runs on the spawned copies of the player prefab (the visible player and arrow)
    public void SetupUnits()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");

        charController = gameObject.AddComponent<CharacterController>();
        gameObject.transform.parent = null;
    }

    // health controller
    public bool TakeDamage (int damage)
    {
        curHealth -= damage;

        // Sliders are refreshed on every hit so the bars match curHealth.
        gameController.GetComponent<HealthUI>().UpdateHealthbars();

        Debug.Log(playerName + " has " + curHealth + " health remaining");

        if (curHealth <= 0)
        {
            gameController.GetComponent<TurnController>().playersAlive--;
            Debug.Log(playerName + " has died! oof");
            Destroy(gameObject);

            // returns true when the player has died
            return true;
        }
        return false;
    }
}
