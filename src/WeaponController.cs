using UnityEngine;

public class WeaponController : MonoBehaviour
{
    public GameObject projectilePrefab;
    public GameObject target;

    private Transform player;

    private TurnController turnController;

    int projectilePower = 15;



    void Start()
    {
        // setup to make it easier to call variables in the script
        player = transform.parent.parent;

        turnController = GameObject.FindGameObjectWithTag("GameController").GetComponent<TurnController>();
    }

    void Update()
    {
        
        // fire when it is this player's turn
        if (player.GetComponent<Unit>().playerID == turnController.currentPlayer && Input.GetKeyDown(KeyCode.F))
        {
            fireProjectile();
        }
        

    }

    void fireProjectile()
    {
        // spawn in the object with the values set in the script
        GameObject projectile = Instantiate(projectilePrefab, transform.position, transform.rotation);

        if (transform.parent.parent.GetComponent<Unit>().playerID == 1)
        {
            // Aims at the other player; a player ID other than 1 or 2 leaves target unset.
            target = GameObject.FindGameObjectWithTag("Player 2");
        }
        else if(transform.parent.parent.GetComponent<Unit>().playerID == 2)
        {
            target = GameObject.FindGameObjectWithTag("Player 1");
        }
        Debug.Log("Projectile target: " + target.name + " at: " + target.transform.position);

        // Velocity points straight at the target's position at the moment of firing, scaled to
        // projectilePower, 15 units per second.
        projectile.GetComponent<Rigidbody>().velocity = (target.transform.position - gameObject.transform.position).normalized * projectilePower;

        // destroy the weapon once it has been fired
        Destroy(gameObject);
    }
}
