/*
 * Has an empty Start and does nothing at run time.
 */
using UnityEngine;

public class Notes : MonoBehaviour
{
    private void Start()
    {
    }
}
