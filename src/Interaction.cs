/*
 * Handles what the player does with the world and the torch each frame. A short ray from the
 * camera finds the item or rope point in view, F or E uses it, and item values go into Player's
 * counters. Torch fuel is burned here, and TorchOn and TorchOff switch skybox, ambient light, fog
 * and light intensities between a lit and a dark preset. Craft1 and Craft2 are public entry points
 * that check Player's resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class Interaction : MonoBehaviour
{
    private Controller Controller;

    public GameObject rope;
    public LayerMask collectableMask; // Создаётся маска

    public GameObject torch;

    public Material skyboxTorchOn;
    public Material skyboxTorchOff;
    public Light dirLight;
    public Light spotLight;

    public Button craft1;
    public Button craft2;

    public AudioSource torchSound;
    public AudioSource torchOff;
    private float torchVolume;

    public ParticleSystem ps;

    /// <summary>
    /// Start applies the dark preset directly. It also stores the torch sound's volume, so a pause
    /// can mute the sound and play can restore it.
    /// </summary>
    void Start()
    {
        Controller = GetComponent<Controller>();
        Controller.Player.torchOn = false;

        RenderSettings.skybox = skyboxTorchOff;
        RenderSettings.ambientLight = Color.black;

        RenderSettings.reflectionIntensity = 0f;

        RenderSettings.fog = true;
        RenderSettings.fogEndDistance = 20f;

        dirLight.intensity = 0.1f;
        spotLight.intensity = 0f;

        torch.SetActive(false);

        torchVolume = torchSound.volume;
    }

    // Update is called once per frame
    void Update()
    {
        if(Controller.Player.Stats.gameState == GameStates.playing)
        {
            torchSound.volume = torchVolume;

            RaycastHit hit;
            if (Controller.Cam != null && Physics.Raycast(Controller.Cam.transform.position, Controller.Cam.transform.forward, out hit, 1f, collectableMask)) // Испускается луч от камеры вперёд на 1 метр. Маска нужна, чтобы луч реагировал только на собираемые предметы.
            {
                if(Input.GetKeyDown(KeyCode.F) || Input.GetKeyDown(KeyCode.E))
                {
                    // Rope use needs isRope from Craft2. The first use only sets the rope up.
                    // Later uses move the player to a fixed point when below height 30, and the
                    // use sound plays either way.
                    if(hit.collider.tag == "ropeTrigger")
                    {
                        if(Controller.Player.isRope)
                        {
                            if (Controller.Player.isRopeSet)
                            {
                                if(Controller.Player.gameObject.transform.position.y < 30f)
                                {
                                    Controller.Player.gameObject.transform.position = new Vector3(22.5f,32.3f,-3.7f);
                                }
                                Controller.Stats.ropeUseSound.Play();
                            }
                            else
                            {
                                Controller.Player.isRopeSet = true;
                                rope.SetActive(true);
                                Controller.Stats.ropeSetSound.Play();
                            }
                        }
                    }
                    else
                    {
                        // The ray hits a child collider, so the Collectable is looked up on its
                        // parent.
                        Collectable c = hit.collider.transform.parent.GetComponent<Collectable>();
                        if(c.isCollectable)
                        {
                            switch(c.item)
                            {
                                case Items.root:
                                    Controller.Player.root = Controller.Player.root + c.value;
                                break;
                                case Items.mushroom:
                                    // Hunger is not clamped here. Player.Update clamps it to 0 to
                                    // 100 on its next playing frame, so 95 plus 10 ends at 100.
                                    Controller.Player.hunger = Controller.Player.hunger + c.value;
                                break;
                                case Items.cherry:
                                    Controller.Player.hunger = Controller.Player.hunger + c.value;
                                break;
                                case Items.stick:
                                    Controller.Player.stick = Controller.Player.stick + c.value;
                                break;
                                case Items.oil:
                                    // Oil adds fuel only while some is left; Collect runs either
                                    // way.
                                    if(Controller.Player.torch > 0f)
                                        Controller.Player.torch = Controller.Player.torch + c.value;
                                break;
                                case Items.flint:
                                    Controller.Player.flint = Controller.Player.flint + c.value;
                                break;
                            }
                            c.Collect();
                        } else if (c.item == Items.cherry)
                        {
                            Controller.Player.stick = Controller.Player.stick + c.value;
                            c.Harvest();
                        }
                    }
                }
            } 

            // Torch runs only while playing, as does Player's own fuel decrement.
            Torch();
        }

        if (Controller.Player.Stats.gameState == GameStates.paused)
        {
            torchSound.volume = 0f;
        }

        // The emission module is a handle on the particle system, so setting the copy changes the
        // system. Particles flow only while playing or finished.
        var em = ps.emission;
        if(Controller.Player.Stats.gameState == GameStates.playing || Controller.Player.Stats.gameState == GameStates.finished)
        {
            em.rateOverTimeMultiplier = 50f;
        }
        else
        {
            em.rateOverTimeMultiplier = 0f;
        }
    }

    void FixedUpdate()
    {

    }


    public void Craft1()
    {
        Debug.Log("c1");
        // Lighting is possible only with an empty torch and at least one stick. It costs 1 stick
        // and gives 20 fuel.
        if(Controller.Player.torch == 0 && Controller.Player.stick >=1)
        {
            Controller.Player.stick = Controller.Player.stick - 1;
            Controller.Player.torch = Controller.Player.torch + 20f;
            Controller.Player.torchOn = true;
            TorchOn();
            
            Controller.Stats.uiSound.Play();
        }
    }
    public void Craft2()
    {
        Debug.Log("c2");
        // Needs at least 10 roots and 2 flints, and then only sets isRope.
        if(Controller.Player.root >= 10 && Controller.Player.flint >= 2)
        {
            Controller.Player.isRope = true;

            Controller.Stats.uiSound.Play();
        }

    }

    void Torch()
    {
        // Both decrements clamp at 0, so fuel does reach exactly 0. TorchOff then restores the
        // dark preset once, since torchOn is checked first.
        if(Controller.Player.torch == 0)
        {
            if(Controller.Player.torchOn)
            {
                TorchOff();
            }
            Controller.Player.torchOn = false;
        }

        if(Controller.Player.torchOn)
        {
            // Player.Update also takes deltaTime from fuel each playing frame. A lit torch
            // therefore loses about 2 per second, and 20 fuel lasts about 10 seconds.
            Controller.Player.torch = Mathf.Clamp(Controller.Player.torch - Time.deltaTime, 0f , 100f);
        }
    }

    public void TorchOn()
    {
        Controller.Player.torchOn = true;

        RenderSettings.skybox = skyboxTorchOn;
        RenderSettings.ambientLight = (Color.grey/2f);

        RenderSettings.reflectionIntensity = 0.8f;

        RenderSettings.fog = true;
        RenderSettings.fogEndDistance = 30f;

        dirLight.intensity = 0.5f;
        spotLight.intensity = 5f;

        torch.SetActive(true);
    }

    public void TorchOff()
    {
        Controller.Player.torchOn = false;

        RenderSettings.skybox = skyboxTorchOff;
        RenderSettings.ambientLight = Color.black;

        RenderSettings.reflectionIntensity = 0f;

        RenderSettings.fog = true;
        RenderSettings.fogEndDistance = 20f;

        dirLight.intensity = 0f;
        spotLight.intensity = 0f;

        torch.SetActive(false);
    }
}
