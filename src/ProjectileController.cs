using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileController : MonoBehaviour
{

    // damage bomb does
    public int damage = 1;
    public int deathTimer = 5;
    public int bombMoveDamage = 1;
    public string projectileType;
    // Start is called before the first frame update
    void Start()
    {
        // The projectile always removes itself after deathTimer seconds even if it hits nothing.
        StartCoroutine(DestroyProjectile());
    }

    // destroy projectile if is timer runs out
    IEnumerator DestroyProjectile()
    {
        yield return new WaitForSeconds(deathTimer);
        Destroy(gameObject);
    }

    private void OnCollisionEnter(Collision collision) 
    {
        // testing wether the collision identfied the player
        Debug.Log(gameObject.name + " collided with " + collision.gameObject.name);

        // checks if you are hitting a player so it doesnt destroy on a wall or the ground
        if (collision.gameObject.tag == "Player 1" || collision.gameObject.tag == "Player 2" ||  collision.gameObject.tag == "Player 3" ||  collision.gameObject.tag == "Player 4" )
        {
            // if this is the bomb thing
            if (projectileType == "Bomb")
            {
                // A bomb deals damage and pushes the target back bombMoveDamage nodes; a throwing
                // knife only deals damage.
                collision.gameObject.GetComponent<Unit>().TakeDamage(damage);
                collision.gameObject.GetComponent<NodeMoveController>().MoveBackWrapper(bombMoveDamage);
            }
            if (projectileType == "ThrowingKnife")
            {
                collision.gameObject.GetComponent<Unit>().TakeDamage(damage);
            }
            
            // final check to make sure collision works 
            Debug.Log(gameObject.name + " collided with " + collision.gameObject.name);
            Destroy(gameObject);
        }
    }
}
