/*
 * Rolls a six-sided die and shows the result in two ways: as a label on diceValueText and as one
 * of six face sprites placed on the Image of spriteChanger. diceValue keeps the last roll so other
 * code can read it after calling diceRoll.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dice : MonoBehaviour
{
    public Sprite dice1;
    public Sprite dice2;
    public Sprite dice3;
    public Sprite dice4;
    public Sprite dice5;
    public Sprite dice6;
    public GameObject spriteChanger;

    public Text diceValueText;

    public int diceValue;
    public int diceRng;
    // Start is called before the first frame update
    public void Start()
    {
        diceValueText = diceValueText.GetComponent<Text>();
        diceValueText.text = "Roll the dice";
    }

    public void diceRoll()
    {
        // The int overload of Random.Range excludes its upper bound, so (1, 7) gives 1 to 6 and
        // every case below is reachable.
        diceRng = Random.Range(1, 7);
        diceValue = diceRng;

        switch (diceRng)
        {
            case 1:
                diceValueText.text = "Dice Rolled: 1";
                ChangeSprite(dice1);
                break;
            case 2:
                diceValueText.text = "Dice Rolled: 2";
                ChangeSprite(dice2);
                break;
            case 3:
                diceValueText.text = "Dice Rolled: 3";
                ChangeSprite(dice3);
                break;
            case 4:
                diceValueText.text = "Dice Rolled: 4";
                ChangeSprite(dice4);
                break;
            case 5:
                diceValueText.text = "Dice Rolled: 5";
                ChangeSprite(dice5);
                break;
            case 6:
                diceValueText.text = "Dice Rolled: 6";
                ChangeSprite(dice6);
                break;
        }
    }

    void ChangeSprite(Sprite dice)
    {
        // spriteChanger needs an Image component for the face to show.
        spriteChanger.GetComponent<Image>().sprite = dice;
    }
}
