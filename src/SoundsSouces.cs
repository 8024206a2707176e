using UnityEngine;

/// <summary>
/// Only caches the Controller; nothing else is done with it here.
/// </summary>
public class SoundsSouces : MonoBehaviour
{
    // Start is called before the first frame update
    private Controller Controller;
    void Start()
    {
        Controller = GetComponent<Controller>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
