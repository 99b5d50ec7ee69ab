/*
 * Builds an ordered path from this object's child transforms and draws it as green lines in the
 * editor. childNodeList is refilled on every gizmo draw, so its order follows the order
 * GetComponentsInChildren returns.
 */
using System. Collections;
using System. Collections. Generic;
using UnityEngine;

public class NodeController: MonoBehaviour
{
    public List < Transform > childNodeList = new List < Transform > ();

    Transform [] childObjects;

    private void OnDrawGizmos() 
    {
        Gizmos. color = Color. green;

        FillNode();

        for (int i = 0; i < childNodeList. Count;i++)
        {
            Vector3 currentPosition = childNodeList[i]. position;
            // Each line joins a node to the one before it, so n nodes give n - 1 segments.
            if (i > 0)
            {
                Vector3 previousPosition = childNodeList[i - 1]. position;
                Gizmos.DrawLine(previousPosition,currentPosition);
            }
        }
    }

    void FillNode()
    {
        childNodeList.Clear();
        childObjects = GetComponentsInChildren < Transform > ();
        foreach (Transform currentObject in childObjects)
        {
            // GetComponentsInChildren includes this object's own transform, which is not a node.
            if (currentObject !=this.transform)
            {
                childNodeList.Add(currentObject);
            }
        }
    }
}
