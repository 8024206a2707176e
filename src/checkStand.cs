/*
 * A trigger above the player blocks standing up while it overlaps a collider tagged ground, and
 * allows it again on exit. VarInputMove keeps the player crouched until then.
 */
using UnityEngine;

public class checkStand : MonoBehaviour
{
    private Controller player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player").GetComponent<Controller>();
    }

    void OnTriggerStay(Collider other)
    {
        Debug.Log(other.name);
        if(other.tag=="ground")
        {
            player.Move.ableToStand = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.tag=="ground")
        {
            player.Move.ableToStand = true;
        }
    }
}
