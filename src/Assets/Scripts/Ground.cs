/*
 * Tells Puck colliders tagged "Puc" entering this trigger to Disable(false).
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Puc")
        {
            col.GetComponent<Puck>().Disable(false);
        }
    }
}
