/*
 * Arms a landing death when a Player-tagged collider enters; Player.Update then ends the game once
 * the player is grounded.
 */
using UnityEngine;

public class DeadMark : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.transform.tag == "Player")
        {
            GameObject.Find("Player").GetComponent<Player>().dieOnLand = true;
        }
    }
}
