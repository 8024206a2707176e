/*
 * Sets Player.inSaveZone while a Player-tagged collider stays inside this trigger and clears it on
 * exit; while it is set, warmth stops falling.
 */
using UnityEngine;

public class healZone : MonoBehaviour
{
    private void OnTriggerStay(Collider other)
    {
        if(other.transform.tag == "Player")
        {
            GameObject.Find("Player").GetComponent<Player>().inSaveZone = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if(other.transform.tag == "Player")
        {
            GameObject.Find("Player").GetComponent<Player>().inSaveZone = false;
        }
    }
}
