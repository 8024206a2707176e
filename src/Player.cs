/*
 * Tracks the survivor's warmth, hunger, torch fuel and item counts. It ends the game through
 * StatsMain.End on starvation, cold, spikes, deadly water, or a landing after a DeadMark trigger.
 * Update changes the meters and footstep audio by game state, and FixedUpdate copies the values to
 * the HUD texts. Other components write the counters and the dieOnLand and inSaveZone flags.
 */
using UnityEngine;
using TMPro;

[SelectionBase]
public class Player : MonoBehaviour
{
    [HideInInspector] public StatsMain Stats;
    [HideInInspector] public Controller Controller;


    public float warm = 100f;
    public float hunger = 100f;

    public float torch = 0;
    public bool torchOn = false;

    public int root = 0;
    public bool isRope = false;
    public bool isRopeSet = false;

    public int stick = 0;
    public int flint = 0;

    public float stepsVolume;

    public float stepsWetVolume;

    public bool dieOnLand = false;
    public AudioSource deathSound;
    public AudioSource deathBreakSound;

    public bool wetDeath = false;
    public bool wetWalk = false;
    public AudioSource deathWetSound;

    private float deathVolume;
    private float deathBreakVolume;
    private float deathWetVolume;

    public bool inSaveZone = false;

    public TMP_Text stickT;
    public TMP_Text rootT;
    public TMP_Text flintT;
    public TMP_Text ropeT;
    public TMP_Text torchT;
    public TMP_Text warmT;
    public TMP_Text hungerT;

    void Start()
    {
        Stats = GameObject.Find("Stats").GetComponent<StatsMain>();
        Controller = GetComponent<Controller>();

        // The step sounds are muted by setting their volume to 0, so their configured volumes are
        // kept here to restore later.
        stepsVolume = Stats.stepsSound.volume;
        stepsWetVolume = Stats.stepsWetSound.volume;
    }

    void Update()
    {
        switch(Stats.gameState)
        {
            case GameStates.playing:
                // Steps play only when the player is grounded, moves horizontally faster than half
                // of runSDelay and holds a movement key.
                if(Controller.States.isGrounded && new Vector3(Controller.rb.velocity.x, 0f, Controller.rb.velocity.z).magnitude > 0.5f*Stats.runSDelay && (Controller.Inputs.inputKeys.x != 0 || Controller.Inputs.inputKeys.y != 0))
                {
                    // Wet and dry steps swap by volume rather than by starting or stopping the
                    // sources.
                    if(wetWalk)
                    {
                        Stats.stepsSound.volume = 0f;
                        Stats.stepsWetSound.volume = stepsWetVolume;
                    } 
                    else
                    {
                        Stats.stepsWetSound.volume = 0f;
                        Stats.stepsSound.volume = stepsVolume;
                    }
                    Stats.camAnim.SetBool("idle", false);
                    Stats.camAnim.SetBool("run", true);
                }
                else
                {
                    Stats.stepsSound.volume = 0f;
                    Stats.stepsWetSound.volume = 0f;
                    Stats.camAnim.SetBool("run", false);
                    Stats.camAnim.SetBool("idle", true);
                }

                if(dieOnLand && Controller.States.isGrounded)
                {
                    deathBreakSound.Play();
                    Stats.End();
                }

                // Both meters are clamped at 0, so they do reach exactly 0.
                if(warm == 0f || hunger == 0f)
                    {
                        deathSound.Play();
                        Stats.End();
                    }

                // With the torch lit, warmth rises 1 per second. Outside a save zone it falls 5
                // per second, so 100 lasts 20 seconds in the dark. In a save zone without a torch
                // it holds steady.
                if(torchOn)
                    {
                        warm = Mathf.Clamp(warm + Time.deltaTime, 0f , 100f);
                    }
                    else if(!inSaveZone)
                    {
                        warm = Mathf.Clamp(warm - 5f * Time.deltaTime , 0f, 100f);
                    }


                    // Hunger falls 1 per second, so 100 lasts 100 seconds. Fuel also burns here,
                    // on top of Interaction.Torch.
                    hunger = Mathf.Clamp(hunger - Time.deltaTime, 0f, 100f);
                    torch = Mathf.Clamp(torch - Time.deltaTime, 0f , 100f);
            break;
            
            case GameStates.paused:
                Stats.stepsSound.volume = 0f;
                Stats.stepsWetSound.volume = 0f;
            break;
            case GameStates.ended:
                Stats.stepsSound.volume = 0f;
                Stats.stepsWetSound.volume = 0f;
            break;
            case GameStates.finished:
                Stats.stepsSound.volume = 0f;
                Stats.stepsWetSound.volume = 0f;
            break;
            case GameStates.cutscene:
                Stats.stepsSound.volume = 0f;
                Stats.stepsWetSound.volume = 0f;
            break;
        }
    }

    void FixedUpdate()
    {
        // The cast truncates, so 19.7 shows as 19.
        torchT.text = string.Format("{0}", (int)torch);
        warmT.text = string.Format("{0}", (int)warm);
        hungerT.text = string.Format("{0}", (int)hunger);
        stickT.text = string.Format("Stick x{0}", stick);
        rootT.text = string.Format("Root x{0}", root);
        flintT.text = string.Format("Flint x{0}", flint);
        ropeT.text = string.Format("Rope x{0}", isRope ? 1 : 0);
    }
    /// <summary>
    /// These checks run in any game state. Spikes kill only after a DeadMark armed dieOnLand, while
    /// deadly water always kills.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
       if(dieOnLand)
        {
            if(collision.transform.tag == "spike")
            {
                deathBreakSound.Play();
                Stats.End();
            }
        }
        if(collision.transform.tag == "deadWater")
        {
            deathWetSound.Play();
            Stats.End();
        }
    }
}
