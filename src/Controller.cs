/*
 * Ties the player's components together and drives them from FixedUpdate. Each step it reads
 * input, runs movement while playing or finished, freezes the rigidbody while paused, then clears
 * the latched input flags. gameStateLast records each step's state, so transitions into and out of
 * pause can be detected.
 */
using UnityEngine;

[SelectionBase]
public class Controller : MonoBehaviour
{
    public StatsMain Stats;
    public Inputs Inputs = null;
    public Rigidbody rb;
    public CamFollow Cam;
    public Player Player;

    public VarStates States;
    public VarInputMove Move;
    public VarJump Jump;

    public GameStates gameStateLast;

    private Vector3 pausedPos;
    private Vector3 pausedVel;
    private Vector3 pausedRotVel;

    private void VarSet()
    {
        Stats = GameObject.Find("Stats").GetComponent<StatsMain>();
        Inputs = GetComponent<Inputs>();
        Cam = GameObject.Find("Camera").GetComponent<CamFollow>();
        rb = GetComponent<Rigidbody>();
        Player = GetComponent<Player>();

        States = GetComponent<VarStates>();
        Move = GetComponent<VarInputMove>();
        Jump = GetComponent<VarJump>();
    }

    void Awake()
    {
        VarSet();
    }
    // Start is called before the first frame update
    void Start()
    {
        VarSet();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        Inputs.InputRead();

        switch(Player.Stats.gameState)
        {
            case GameStates.playing:
                rb.useGravity = true;
                if(gameStateLast == GameStates.paused)
                {
                    // On the first playing step after a pause, the snapshot is restored before
                    // movement runs.
                    rb.transform.position = pausedPos;
                    rb.velocity = pausedVel;
                    rb.angularVelocity = pausedRotVel;
                }
                Move.UpdateMove();
            break;
            case GameStates.finished:
                Move.UpdateMove();
            break;
        }

        if(Player.Stats.gameState == GameStates.paused)
        {
            rb.useGravity = false;

            // The first paused step stores position and velocities. Each later paused step puts
            // them back, so the body stays still with gravity off.
            if(gameStateLast == GameStates.playing)
            {
                pausedPos = rb.transform.position;
                pausedVel = rb.velocity;
                pausedRotVel = rb.angularVelocity;
            }
            else
            {
                rb.transform.position = pausedPos;
                rb.velocity = pausedVel;
                rb.angularVelocity = pausedRotVel;
            }
        }
        // This must come after both state checks, which compare against the previous step's state.
        gameStateLast = Player.Stats.gameState;

        // Clears the button flags after Move has consumed them.
        Inputs.InputEnd();
    }
}
