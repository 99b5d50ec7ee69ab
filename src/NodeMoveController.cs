using System.Collections;
using UnityEngine;

// script used to move the player along a series of nodes
public class NodeMoveController: MonoBehaviour
{
    // script controling nodes
    [HideInInspector] public TurnController turnController;
    [HideInInspector] public Dice dice;
    public NodeController currentNode;
    [HideInInspector] public Unit unit;

    public int nodePosition, nodeTotalCount, moves, currentPlayerTurn;
    public bool hasMoved, hasUsedItem;

    public float speed = 11f;
    private bool isMoving;

    // Start is called before the first frame update
    void Start()
    {
        // Needs objects tagged "Dice", "Node Controller" and "GameController" in the scene when
        // this starts.
        dice = GameObject.FindGameObjectWithTag("Dice").GetComponent < Dice > ();
        currentNode = GameObject.FindGameObjectWithTag("Node Controller").GetComponent < NodeController > ();
        turnController = GameObject.FindGameObjectWithTag("GameController").GetComponent < TurnController > ();
        unit = GetComponent < Unit > ();
        // total number of nodes, used to make sure the player doesnt move past the last node
        nodeTotalCount = currentNode.childNodeList.Count;

        // set haveMoved to false so that players aren't locked in their turn until the game restarts
        hasMoved = false;
        hasUsedItem = false;

    }
    // Update is called once per frame
    void Update()
    {
        currentPlayerTurn = turnController.currentPlayer;
        
        // Reaching the last node index ends the game; this runs every frame while the player stays
        // there.
        if (nodePosition == currentNode.childNodeList.Count - 1)
        {
            turnController.EndGameWrapper(unit.playerID);
        }

        // check if item node, will also allow player to attatch an item
        if (currentNode.childNodeList[nodePosition].tag == "NodeItem" && this.gameObject.GetComponent<PlayerPickup>().isNodeNew)
        {
            this.gameObject.GetComponent<PlayerPickup>().isNodeNew = false;
            this.gameObject.GetComponent<PlayerPickup>().RandomItemWeapon();
        }
        
        // conditions for moving the player
        if (currentPlayerTurn == unit.playerID && hasMoved == false && Input.GetKeyDown(KeyCode.T) && !isMoving)
        {
            dice.diceRoll();
            moves = dice.diceValue;

            // if statement is here because of goofy ahh code
            // prevents player to go past the number of available tiles 
            // and makes their lap count jump by a full point
            if (nodePosition + moves < currentNode.childNodeList.Count)
            {
                StartCoroutine(Move());
                hasMoved = true;
            }
            else if (nodePosition + moves >= currentNode.childNodeList.Count)
            {
                moves = currentNode.childNodeList.Count - nodePosition - 1;
                StartCoroutine(Move());
                hasMoved = true;
            }
            else
            {
                Debug.Log("Rolled Number is above # available tiles");
            }
        }

        // item use key
        if (Input.GetKeyDown(KeyCode.I) && !isMoving && hasUsedItem == false)
        {
            hasUsedItem = true;
        }
    }

    /// <summary>
    /// Steps one node at a time, decrementing moves only after arriving, so moves hits 0 only at
    /// the end.
    /// </summary>
    IEnumerator Move()
    {
        // Guard against a second Move running at the same time and double-advancing nodePosition.
        if (isMoving)
        {
            yield break;
        }

        isMoving = true;

        while (moves > 0)
        {
            int nextNodePosition = nodePosition + 1;

            // One unit of height keeps the player above the node surface.
            Vector3 nextPos =
            currentNode.childNodeList[nextNodePosition].position + new Vector3(0, 1,0);
            while (MoveToNextNode(nextPos)) { yield return null; }
            
            // turn the player towards the node it just reached
            transform.LookAt(nextPos);
            yield return new WaitForSeconds(0.1f);
            
            moves--;
            nodePosition++;
        }
        isMoving = false;
    }

    public void MoveBackWrapper(int bombMove)
    {
        StartCoroutine(MoveBack(bombMove));
    }

    /// <summary>
    /// Walks backwards up to bombMove nodes and stops at index 0, so a push never goes below the
    /// start node.
    /// </summary>
    IEnumerator MoveBack(int bombMove)
    {
        while (bombMove > 0 && nodePosition > 0)
        {
            int nextNodePosition = nodePosition - 1;

            Vector3 nextPos =
            currentNode.childNodeList[nextNodePosition].position + new Vector3(0, 1, 0);
            while (MoveToNextNode(nextPos)) { yield return null; }
            
            transform.LookAt(nextPos);
            yield return new WaitForSeconds(0.1f);
            
            nodePosition--;
            bombMove--;
        }
    }

    bool MoveToNextNode(Vector3 nextNode)
    {
        // Assigns the stepped position and returns true until exactly at the target; MoveTowards
        // reaches the target without overshooting, so the loop ends.
        return nextNode != (transform.position = Vector3.MoveTowards(transform.position, nextNode, speed * Time.deltaTime));
    }
}
