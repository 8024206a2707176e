/*
 * When the Player-tagged collider enters this trigger, it plays the player's wet death sound and
 * calls End on the player's Stats.
 */
using UnityEngine;

public class WetDeath : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            //Включаем звук падения
            GameObject.Find("Player").GetComponent<Player>().deathWetSound.Play();

            //Заканчиваем игру
            GameObject.Find("Player").GetComponent<Player>().Stats.End();
        }
    }
}
