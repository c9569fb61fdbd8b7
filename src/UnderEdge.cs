/*
 * Shows the centred retry button when an object named Ball_A or Ball_B enters this trigger.
 */
using UnityEngine;

public class UnderEdge : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.name == "Ball_B" || coll.gameObject.name == "Ball_A")
        {
            SpriteSlicer2DDemoManager.Instance.PawnRestButton();
        }
    }
}
