using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives the level: cutscene, then playing, which toggles with paused, and ends as ended (death)
/// or finished (win). It reads the look and volume settings from PlayerPrefs and keeps a random
/// subset of the items.
/// </summary>
public class StatsMain : MonoBehaviour
{
    [Header("Управление")]

    /// <summary>
    /// Состояние игры.
    /// </summary>
    public GameStates gameState = GameStates.cutscene;

    /// <summary>
    /// Переменная для хранения ссылки на игрока.
    /// </summary>
    private GameObject player;

    /// <summary>
    /// Переменная для хранения ссылки на камеру.
    /// </summary>
    private GameObject cam;

    /// <summary>
    /// Задержка перед воспроизведением звука бега.
    /// </summary>
    [SerializeField]
    public float runSDelay = 0.1f;

    /// <summary>
    /// Чувствительность мышки.
    /// </summary>
    public float sens;

    /// <summary>
    /// Громкость звуков.
    /// </summary>
    public float volume;
    
    [Header("Предметы")]
    public List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Each count is how many children of the matching container stay in the level. Containers()
    /// clamps it to the list size.
    /// </summary>
    public int rootsCount = 10;
    public List<GameObject> mushrooms = new List<GameObject>();
    public int mushroomsCount = 20;
    public List<GameObject> bushes = new List<GameObject>();
    public int bushesCount = 10;
    public List<GameObject> oils = new List<GameObject>();
    public int oilCount = 5;
    public List<GameObject> flints = new List<GameObject>();
    public int flintCount = 3;

    /// <summary>
    /// Вернуть предметы на свои места
    /// </summary>
    void Containers()
    {
        //Определяем страховочную переменную
        int index = 0;
        //Определяем утилиту для рандомности
        System.Random rnd = new System.Random();

        //Корни
        //Ссылка на контейнер
        GameObject container = GameObject.Find("ItemsContainer").transform.Find("Roots").gameObject;
        //Перемещаем предметы из САМГО ГЛАВНОГО КОНТЕЙНЕРА
        for (int i = 0; i < container.transform.childCount; i++)
        {
            // Every child is switched off first. Only the ones drawn below are switched back on.
            container.transform.GetChild(i).gameObject.SetActive(false);
            roots.Add(container.transform.GetChild(i).gameObject);
        }
        //Сбрасываем переменную
        index = 0;
        // The clamp keeps the draw from asking for more items than the list holds, including
        // anything already in it. For example, 10 requested with 6 present keeps all 6, and 0
        // keeps none.
        rootsCount = Mathf.Clamp(rootsCount, 0, roots.Count);
        //Рандомно определяем показываемые предметы
        while (index < rootsCount)
        {
            // Removing each pick from the list means no item is drawn twice. For example, 20
            // listed with 5 drawn leaves 15 in the list.
            int rand = rnd.Next(roots.Count);
            roots[rand].SetActive(true);
            roots.RemoveAt(rand);
            index++;
        }
        //Удаляем всё, что не понадобилось
        for (int i = 0; i < roots.Count; i++)
        {
            // The list now holds only undrawn entries. Those still inactive are destroyed, so only
            // the drawn items remain in the scene.
            if (!roots[i].activeSelf)
            {
                Destroy(roots[i]);
            }
        }

        //Грибы
        //Ссылка на контейнер
        container = GameObject.Find("ItemsContainer").transform.Find("Mushrooms").gameObject;
        //Перемещаем предметы из САМГО ГЛАВНОГО КОНТЕЙНЕРА
        for (int i = 0; i < container.transform.childCount; i++)
        {
            // Mushrooms, bushes, oils and flints use the same hide, draw and destroy steps as
            // roots, each with its own count.
            container.transform.GetChild(i).gameObject.SetActive(false);
            mushrooms.Add(container.transform.GetChild(i).gameObject);
        }
        index = 0;
        mushroomsCount = Mathf.Clamp(mushroomsCount, 0, mushrooms.Count);
        while (index < mushroomsCount)
        {
            int rand = rnd.Next(mushrooms.Count);
            mushrooms[rand].SetActive(true);
            mushrooms.RemoveAt(rand);
            index++;
        }
        for (int i = 0; i < mushrooms.Count; i++)
        {
            if (!mushrooms[i].activeSelf)
            {
                Destroy(mushrooms[i]);
            }
        }

        //Кусты
        //Ссылка на контейнер
        container = GameObject.Find("ItemsContainer").transform.Find("Bushes").gameObject;
        //Перемещаем предметы из САМГО ГЛАВНОГО КОНТЕЙНЕРА
        for (int i = 0; i < container.transform.childCount; i++)
        {
            container.transform.GetChild(i).gameObject.SetActive(false);
            bushes.Add(container.transform.GetChild(i).gameObject);
        }
        index = 0;
        bushesCount = Mathf.Clamp(bushesCount, 0, bushes.Count);
        while (index < bushesCount)
        {
            int rand = rnd.Next(bushes.Count);
            bushes[rand].SetActive(true);
            bushes.RemoveAt(rand);
            index++;
        }
        for (int i = 0; i < bushes.Count; i++)
        {
            if (!bushes[i].activeSelf)
            {
                Destroy(bushes[i]);
            }
        }

        //Масло
        //Ссылка на контейнер
        container = GameObject.Find("ItemsContainer").transform.Find("Oils").gameObject;
        //Перемещаем предметы из САМГО ГЛАВНОГО КОНТЕЙНЕРА
        for (int i = 0; i < container.transform.childCount; i++)
        {
            container.transform.GetChild(i).gameObject.SetActive(false);
            oils.Add(container.transform.GetChild(i).gameObject);
        }
        index = 0;
        oilCount = Mathf.Clamp(oilCount, 0, oils.Count);
        while (index < oilCount)
        {
            int rand = rnd.Next(oils.Count);
            oils[rand].SetActive(true);
            oils.RemoveAt(rand);
            index++;
        }
        for (int i = 0; i < oils.Count; i++)
        {
            if (!oils[i].activeSelf)
            {
                Destroy(oils[i]);
            }
        }

        //Кремень
        //Ссылка на контейнер
        container = GameObject.Find("ItemsContainer").transform.Find("Flints").gameObject;
        //Перемещаем предметы из САМГО ГЛАВНОГО КОНТЕЙНЕРА
        for (int i = 0; i < container.transform.childCount; i++)
        {
            container.transform.GetChild(i).gameObject.SetActive(false);
            flints.Add(container.transform.GetChild(i).gameObject);
        }
        index = 0;
        flintCount = Mathf.Clamp(flintCount, 0, flints.Count);
        while (index < flintCount)
        {
            int rand = rnd.Next(flints.Count);
            flints[rand].SetActive(true);
            flints.RemoveAt(rand);
            index++;
        }
        for (int i = 0; i < flints.Count; i++)
        {
            if (!flints[i].activeSelf)
            {
                Destroy(flints[i]);
            }
        }
    }

    [Header("Сцена")]

    /// <summary>
    /// Аниматор камеры.
    /// </summary>
    [SerializeField]
    public Animator camAnim;

    /// <summary>
    /// Катсцена.
    /// </summary>
    [SerializeField]
    public Animation cutSceneAnim;

    /// <summary>
    /// Анимация завершения.
    /// </summary>
    [SerializeField]
    public Animation finishAnim;

    /// <summary>
    /// Освещение игры.
    /// </summary>
    public GameObject cutsceneCam, tunnelLight;

    /// <summary>
    /// Объект, который включается после катсцены.
    /// </summary>
    public GameObject hps;

    [Header("Звуки")]

    /// <summary>
    /// Массив звуков, которые ставятся на паузу при завершении.
    /// </summary>
    [SerializeField]
    public AudioSource[] soundsForPause;

    /// <summary>
    /// Звук клика по UI.
    /// </summary>
    [SerializeField]
    public AudioSource uiSound;

    /// <summary>
    /// Звук шагов.
    /// </summary>
    [SerializeField]
    public AudioSource stepsSound;

    /// <summary>
    /// Звук шагов по воде.
    /// </summary>
    [SerializeField]
    public AudioSource stepsWetSound;

    /// <summary>
    /// Звук поджигания паутины.
    /// </summary>
    [SerializeField]
    public AudioSource ropeSetSound;

    /// <summary>
    /// Звук сжигания паутины.
    /// </summary>
    [SerializeField]
    public AudioSource ropeUseSound;

    /// <summary>
    /// Звук завершения.
    /// </summary>
    [SerializeField]
    public AudioSource finishSound;

    /// <summary>
    /// Громкости звуков до паузы.
    /// </summary>
    private float[] volumes;

    /// <summary>
    /// Запоминает исходные громкости звуков.
    /// </summary>
    void GetVolumes()
    {
        // The array is sized and filled from soundsForPause once in Start, so it matches that
        // array's length and order.
        volumes = new float[soundsForPause.Length];
        for (int i = 0; i < soundsForPause.Length; i++)
        {
            volumes[i] = soundsForPause[i].volume;
        }
    }

    /// <summary>
    /// 0 while playing, 1 on the pause or ending panels, 2 while settings are open over pause.
    /// </summary>
    [Header("Интерфейс")]
    /// <summary>
    /// Слой отображения интерфейса.
    /// </summary>
    [SerializeField]
    private int uiDepthLayer;

    /// <summary>
    /// Объект паузы.
    /// </summary>
    [SerializeField]
    private GameObject pauseP;

    /// <summary>
    /// Объект настроек.
    /// </summary>
    [SerializeField]
    private GameObject settingsP;

    /// <summary>
    /// Игрок сдох. Объект.
    /// </summary>
    [SerializeField]
    private GameObject endP;

    /// <summary>
    /// Игрок пришел. Объект.
    /// </summary>
    [SerializeField]
    private GameObject winP;

    /// <summary>
    /// Миссия. Объект.
    /// </summary>
    public GameObject questP;

    /// <summary>
    /// Кнопка возвращения из паузы в игру.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Button resumeB;

    /// <summary>
    /// Окно настроек.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Button settingsB;

    /// <summary>
    /// Выход в главное меню.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Button exit1B;

    /// <summary>
    /// Перезапуск после смерти.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Button regoB;

    /// <summary>
    /// Выход после смерти.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Button exit2B;

    /// <summary>
    /// Слайдер чувствительности.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Slider sensS;

    /// <summary>
    /// Слайдер громкости.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Slider volumeS;

    /// <summary>
    /// Показывает активен ли в данный момент в игре окно миссии.
    /// </summary>
    public bool isQuest;

    void Awake()
    {

    }

    /// <summary>
    /// The lowercase start() is called by name through Invoke 16.5 seconds after this, so renaming
    /// it breaks the call without a compile error.
    /// </summary>
    void Start()
    {
        //Убираем курсор
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        //Получаем данные с памяти
        sens = PlayerPrefs.GetFloat("sens");
        // A missing key reads as 0, so sens and volume stay 0 until the menu has saved them.
        sensS.value = sens;
        volume = PlayerPrefs.GetFloat("volume");
        volumeS.value = volume;
        // AudioListener.volume is the global master volume. After this it is only changed when the
        // slider moves.
        AudioListener.volume = volume;

        //Получаем градмость звуков
        GetVolumes();

        //Игровой инвентарь вернуть в норму)
        Containers();

        //Ссылка на игрока
        player = GameObject.Find("Player");

        //Ссылка на камеру
        cam = GameObject.Find("Camera");

        //Активируем игрока
        player.SetActive(true);

        //Активируем камеру
        cam.SetActive(true);

        //Слушатели кнопок
        resumeB.onClick.AddListener(Resume);
        // Exit is shared by the pause panel and the death panel.
        settingsB.onClick.AddListener(Settings);
        exit1B.onClick.AddListener(Exit);
        exit2B.onClick.AddListener(Exit);
        regoB.onClick.AddListener(ReGo);

        //Запуск вторичного метода
        Invoke("start", 16.5f);
    }

    /// <summary>
    /// The sliders are polled every frame in every state, so a change made in the settings panel
    /// applies at once.
    /// </summary>
    void Update()
    {
        //Обновление громкости и чуствительности в меню
        ChangeSens();
        ChangeVolume();

        //Обработка состояний игры
        switch (gameState)
        {
            case GameStates.cutscene: //Катсцена с упавшим гривом
                // The cutscene state lasts exactly as long as the Animation plays. The state
                // switches on the first frame it has stopped.
                if (!cutSceneAnim.isPlaying)
                {
                    gameState = GameStates.playing;
                    cutSceneAnim.gameObject.SetActive(false);
                    hps.SetActive(true);
                }
                break;
            case GameStates.playing: //Режим игры(игрок в игре)
                // Escape depends on the state: it pauses in play, resumes from pause, and goes to
                // the menu from either ending.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Pause();
                }
                if (Input.GetKeyDown(KeyCode.Tab))
                {
                    // Tab is read only while playing. The cursor is freed while the mission panel
                    // is open so it can be used.
                    isQuest = !isQuest;
                    if (isQuest)
                    {
                        //Убираем мышку
                        Cursor.visible = true;
                        Cursor.lockState = CursorLockMode.None;
                        questP.SetActive(true);
                        uiSound.Play();
                    }
                    else
                    {
                        //Возвращаем мышку
                        Cursor.visible = false;
                        Cursor.lockState = CursorLockMode.Locked;
                        questP.SetActive(false);
                        uiSound.Play();
                    }
                }
                break;
            case GameStates.paused: //Пауза
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Resume();
                }
                break;
            // Death and win both wait only for Escape. They have no timer.
            case GameStates.ended: //Конец игры в плохом плане
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Exit();
                }
                break;
            case GameStates.finished: //Конец игры в хорошем плане
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Exit();
                }
                break;
        }
    }

    /// <summary>
    /// Обновление чуствительности в игре.
    /// </summary>
    void ChangeSens()
    {
        // The slider is the source of truth. The stored value is rewritten only when it differs,
        // so Save is not called every frame.
        sens = sensS.value;
        if (sens != PlayerPrefs.GetFloat("sens"))
        {
            PlayerPrefs.SetFloat("sens", sens);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Обновление громкости в игре.
    /// </summary>
    void ChangeVolume()
    {
        volume = volumeS.value;
        if (volume != PlayerPrefs.GetFloat("volume"))
        {
            PlayerPrefs.SetFloat("volume", volume);
            PlayerPrefs.Save();
            AudioListener.volume = volume;
        }
    }

    /// <summary>
    /// Запуск для старта ифчик
    /// </summary>
    void start()
    {
        //Активируем хапку
        hps.SetActive(true);

        //Катсцена в исходное
        cutsceneCam.SetActive(false);

        //Активируем фонарик
        tunnelLight.SetActive(true);

        //Активируем игрока
        GameObject.Find("Player").SetActive(true);

        //Активируем камеру
        GameObject.Find("Camera").SetActive(true);
    }

    /// <summary>
    /// Запускает паузу.
    /// </summary>
    void Pause()
    {
        // Pausing freezes only the camera Animator. Resume sets its speed back to 1.
        gameState = GameStates.paused;
        uiDepthLayer = 1;
        //Возвращаем мышку
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        pauseP.SetActive(true);
        // The mission panel is hidden on pause, and its flag cleared so the next Tab opens it.
        questP.SetActive(false);
        isQuest = false;
        uiSound.Play();
        camAnim.speed = 0;
    }

    /// <summary>
    /// Продолжает игру.
    /// </summary>
    public void Resume()
    {
        gameState = GameStates.playing;
        uiDepthLayer = 0;
        //Убираем мышку
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        pauseP.SetActive(false);
        settingsP.SetActive(false);
        // Stopping first makes the click sound restart from the beginning.
        if (uiSound.isPlaying)
        {
            uiSound.Stop();
        }
        uiSound.Play();
        camAnim.speed = 1;
    }

    /// <summary>
    /// Запускает или выключает окно настроек.
    /// </summary>
    void Settings()
    {
        // The layer flips between 1 and 2. Any other value is left alone, while the panel still
        // toggles.
        switch (uiDepthLayer)
        {
            case 1:
                uiDepthLayer = 2;
                break;
            case 2:
                uiDepthLayer = 1;
                break;
        }
        settingsP.SetActive(!settingsP.activeInHierarchy);
        uiSound.Play();
    }

    /// <summary>
    /// Выходит в главное меню.
    /// </summary>
    void Exit()
    {
        uiSound.Play();
        // Build index 0 is the menu and 1 is the level. ReGo and StatsMenu.Try rely on this order.
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Окончание игры.
    /// </summary>
    public void End()
    {
        // Unlike Finish, this shows the death panel right away and freezes the camera Animator.
        gameState = GameStates.ended;
        //Возвращаем мышку
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        uiDepthLayer = 1;
        endP.SetActive(true);
        uiSound.Play();
        camAnim.speed = 0;
    }

    /// <summary>
    /// Окончание игры.
    /// </summary>
    public void Finish()
    {
        gameState = GameStates.finished;
        //Возвращаем мышку
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        uiDepthLayer = 1;
        finishSound.Play();
        finishAnim.Play();
        // finishSound is started before this loop, so it must not be in soundsForPause or it is
        // paused right away.
        for (int i = 0; i < soundsForPause.Length; i++)
        {
            soundsForPause[i].Pause();
        }
        // The player is switched off 2 seconds later through a name-based Invoke of delPl.
        Invoke("delPl", 2f);
    }

    void delPl()
    {
        // GameObject.Find skips inactive objects, so this uses the reference cached in Start.
        player.gameObject.SetActive(false);
    }

    /// <summary>
    /// Перезапуск игры после смерти.
    /// </summary>
    public void ReGo()
    {
        uiSound.Play();
        SceneManager.LoadScene(1);
    }
}
