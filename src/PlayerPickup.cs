using UnityEngine;

/// <summary>
/// Gives a player a random weapon, attached under that player's weapon container.
/// </summary>
public class PlayerPickup: MonoBehaviour
{
    public GameObject PlayerWeapon;
    public GameObject PlayerItem;
    public GameObject[] weapons;
    // warning shows up an error with the reference not being set
    // although the items load with the resource.load later in the code
    public GameObject[] items;

    public Transform weaponContainer;

    public bool isNodeNew = true;

    // load the weapons from the resources folder
    public void loadWeapons()
    {
        // Loads every GameObject prefab under a Resources/Prefabs/Weapons folder; the id logged is
        // its index in this array.
        weapons = Resources.LoadAll < GameObject > ("Prefabs/Weapons");

        int id = 0;
        // count the ID of the weapon from the array and print whats in the array
        foreach (GameObject weapon in weapons)
        {
            Debug.Log("Item ID: " + id + ". Weapon: " + weapon);
            id++;
        }
    }

    public void getContainers()
    {
        // Only player IDs 1 and 2 get a container; any other ID leaves weaponContainer as it was.
        if (GetComponent<Unit>().playerID == 1)
        {
            weaponContainer = GameObject.FindGameObjectWithTag("WeaponContainer1").transform;
        }
        else if (GetComponent<Unit>().playerID == 2)
        {
            weaponContainer = GameObject.FindGameObjectWithTag("WeaponContainer2").transform;
        }

    }

    public void loadActiveItems()
    {
        items = Resources.LoadAll < GameObject > ("Prefabs/Passive Items");
    }

    // function to attatch a weapon to the player
    public void Equip(GameObject equippable, string equipType)
    {
        // Any existing child tagged "Weapon" is destroyed first, so a player holds one weapon at a
        // time.
        if (equipType == "Weapon")
        {
            Debug.Log("Equipping the " + equippable.name);
            // GetComponentInChildren<Transform> returns the container's own transform, and
            // iterating it visits its direct children.
            Transform containerTransform = weaponContainer.GetComponentInChildren<Transform>();
            foreach(Transform child in containerTransform)
            {
                if (child.tag == "Weapon")
                {
                    Destroy(child.gameObject);
                }
            }
            Instantiate(equippable, weaponContainer);
        }
        else if (equipType == "Item")
        {
            // Items are not attached; this branch just returns.
            return;
        }
        
    }

    // function to randomly pick between weapons and items 
    public void RandomItemWeapon()
    {
        // Weapons are loaded on every pick, so the null check below only matters if the load
        // itself gives null.
        loadWeapons();
        getContainers();
        if (weapons == null)
        {
            loadWeapons();
        }
        if (items == null)
        {
            loadActiveItems();
        }

        // pickable is fixed at 1, so only the weapon branch ever runs.
        int pickable = 1;
        Debug.Log(pickable);

        if (pickable == 1)
        {
            // With an empty weapons folder Length is 0 and indexing the array throws.
            int weaponRand = Random.Range(0, weapons.Length);
            PlayerWeapon = weapons[weaponRand];
            Debug.Log("Player has picked up a " + weapons[weaponRand]);
            Equip(PlayerWeapon, "Weapon");
        }
        else if (pickable == 2)
        {
            int itemRand = Random.Range(0, items.Length);
            PlayerItem = items[itemRand];
            Debug.Log("Player has picked up a " + items[itemRand]);
            Equip(PlayerItem, "Item");
        }
    }

    // do not touch this code, very much is a magic spell, unsure how, but it works so dont fix it
    private void OnCollisionEnter(Collision collision) 
    {
        //******* the isNodeNew and moves checker is part of the magic spell *******
        if (collision.gameObject.tag == "NodeItem" && isNodeNew == true && GetComponent<NodeMoveController>().moves == 0)
        {
            //code in node stops players from wild clicking or using first ability 
            // to get items repeatedly

            // this is stopping the players from wild clicking to get items

            //******* dont touch the line below! *******
            isNodeNew = false;

            // actually randomises and equips the actual item or weapon
            RandomItemWeapon();
        }    
    }
}
