/*
 * Keeps the Player component's wetWalk flag true while the Player-tagged collider stays inside
 * this trigger, and clears the flag on exit.
 */
using UnityEngine;

public class WetWalk : MonoBehaviour
{
    /// <summary>
    /// Поверхность с водой-кровью.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        // OnTriggerStay fires on every physics step, so the flag is set again for as long as
        // contact lasts.
        if (other.transform.tag == "Player")
        {
            GameObject.Find("Player").GetComponent<Player>().wetWalk = true;
        }
    }

    /// <summary>
    /// Поверхность без воды-крови
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            GameObject.Find("Player").GetComponent<Player>().wetWalk = false;
        }
    }
}
