/*
 * Keeps a camera rig on the player's head and turns it from mouse deltas read through the player's
 * Controller. Turning stops outside play or while the quest panel shows; following never stops.
 */
using UnityEngine;

public class CamFollow : MonoBehaviour
{
    private Inputs Inputs;
    public Controller Controller;

    [SerializeField] private Vector3 offset = new Vector3 (0,0,0);
    [SerializeField] private float _camSpeed = 50f;
    public float sens = 1f;
    [SerializeField] private Vector2 rot = Vector2.zero;

    private Transform head;
    private Transform cam;

    private void Awake()
    {
        Controller = GameObject.Find("Player").GetComponent<Controller>();
        cam = transform.GetChild(0);
        head = GameObject.Find("Player").transform.Find("body").Find("head");
    }

    private void Start()
    {
        rot = new Vector2(GameObject.Find("Player").transform.rotation.eulerAngles.x, GameObject.Find("Player").transform.rotation.eulerAngles.y);
        sens = PlayerPrefs.GetFloat("sens");
    }

    private void Update()
    {
        // Stats.sens overrides the PlayerPrefs value from Start as soon as the two differ, so
        // Stats.sens is the sensitivity that takes effect.
        if(sens != Controller.Stats.sens)
        {
            sens = Controller.Stats.sens;
        }

        if(Controller.Player.Stats.gameState == GameStates.playing && !Controller.Player.Stats.questP.activeSelf)
        {
            rot = rot + sens * new Vector2( - Controller.Inputs.inputMouse.y, Controller.Inputs.inputMouse.x);
            // Pitch is held between -80 and 85 degrees, while yaw is left unbounded.
            rot = new Vector2(Mathf.Clamp(rot.x, -80f, 85f), rot.y);

            transform.rotation = Quaternion.Euler(rot.x, rot.y, 0f);
        }
        if(head != null)
        {
            // The lerp factor scales with the square root of the gap. A gap of 0.04, speed 50 and
            // a 0.02 s frame give 50 × 0.2 × 0.02 = 0.2. From a gap of 1 upward the factor is at
            // least 1, and Vector3.Lerp clamps it, so the camera snaps.
            transform.position = Vector3.Lerp(transform.position, head.position + offset, _camSpeed * Mathf.Pow(Vector3.Distance(transform.position, head.position + offset), 0.5f) * Time.deltaTime);
        }
    }

    
}
