/*
 * Marks the player grounded while any collider overlaps this trigger, with no tag check. Stay sets
 * the flag again each physics step, so an Exit from one of several overlapping colliders is undone
 * on the next step.
 */
using UnityEngine;

public class CheckGround : MonoBehaviour
{
    private Controller controller;
    // Start is called before the first frame update
    void Start()
    {
        controller = GameObject.Find("Player").GetComponent<Controller>();
    }

    void OnTriggerEnter(Collider collision)
    {
        controller.States.isGrounded = true;
    }

    void OnTriggerStay(Collider collision)
    {
        controller.States.isGrounded = true;
    }

    void OnTriggerExit(Collider collision)
    {
        controller.States.isGrounded = false;
    }
}
