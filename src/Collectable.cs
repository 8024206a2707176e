/*
 * Holds the state of one pickable world item. Interaction calls Collect or Harvest, and Update
 * runs a regrowth timer that reactivates the item. Flint and harvested cherries clear alive, so
 * they never come back.
 */
using UnityEngine;

[SelectionBase]
public class Collectable : MonoBehaviour
{
    private StatsMain Stats;

    public Items item;

    private bool alive = true;

    public bool isCollectable = true;
    public bool isCollected;

    public GameObject trigger;

    public GameObject collectable;

    public GameObject main;

    [SerializeField] private int _value;
    [HideInInspector] public int value;

    public float _regrowthTime;
    private float regrowthTime;

    private AudioSource sound;
    private AudioSource soundHarvest;
    private float volume;
    private float _volume;
    private float _volumeHarvest;

    // Start is called before the first frame update
    void Start()
    {
        Stats = GameObject.Find("Stats").GetComponent<StatsMain>();

        if(item == Items.root)
        {
            // Next(3) yields 0 to 2, so a root is worth 1 to 3.
            _value = new System.Random().Next(3) + 1;
        }

        value = _value;
        if(gameObject.transform.Find("sound"))
        {
            sound = gameObject.transform.Find("sound").GetComponent<AudioSource>();

            // Only cherries look up a harvest sound, which Harvest plays.
            if(item == Items.cherry)
                soundHarvest = gameObject.transform.Find("soundHarvest").GetComponent<AudioSource>();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if(Stats.gameState == GameStates.playing)
        {
            // The timer runs only while playing and stays within 0 to _regrowthTime.
            regrowthTime = Mathf.Clamp(regrowthTime - Time.deltaTime,0f,_regrowthTime);

            if(regrowthTime == 0f && !isCollectable)
            {
                Regrowth();
            }
        }
    }

    public void Collect()
    {
        isCollectable = false;
        isCollected = true;
        regrowthTime = _regrowthTime;

        if(item == Items.cherry)
        {
            // A picked cherry keeps its trigger and is worth 1. Interaction adds that value to
            // sticks when the bush is harvested, and Regrowth restores _value.
            value = 1;
        }
        else
        {
            trigger.SetActive(false);
        }

        if(item == Items.flint)
        {
            alive = false;
            Destroy(gameObject.transform.Find("Flint").gameObject);
            Destroy(gameObject.transform.Find("trigger").gameObject);
        }

        if(collectable != null)
        {
            collectable.SetActive(false);
        }

        sound.Play();
            
    }

    public void Harvest()
    {
        alive = false;
        trigger.SetActive(false);
        soundHarvest.Play();
        Destroy(main);
        Destroy(collectable);
    }

    private void Regrowth()
    {
        // alive is false after a flint pickup or a harvest, so those items skip regrowth.
        if(alive)
        {
            isCollectable = true;
            if(item == Items.cherry)
            {
                value = _value;
            }
            trigger.SetActive(true);
            if(collectable != null)
            {
                collectable.SetActive(true);
            }
        }
    }
}
