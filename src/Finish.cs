/*
 * Calls StatsMain.Finish on the first Player-tagged entry only; the was flag ignores later
 * entries.
 */
using UnityEngine;

public class Finish : MonoBehaviour
{
    bool was = false;
    private void OnTriggerEnter(Collider other)
    {
        if(other.transform.tag == "Player" && !was)
        {
            was = true;
            GameObject.Find("Stats").GetComponent<StatsMain>().Finish();
        }
    }
}
