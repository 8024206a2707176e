using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Main menu. It writes sens and volume to PlayerPrefs, where StatsMain reads them when the level
/// starts.
/// </summary>
public class StatsMenu : MonoBehaviour
{
    [Header("Для кнопочек")]


    /// <summary>
    /// Кнопка начала игры.
    /// </summary>
    [SerializeField]
    private Button go;

    /// <summary>
    /// Кнопка настроек(громкости, чуствительности и тп).
    /// </summary>
    [SerializeField]
    private Button settings;

    /// <summary>
    /// Кнопка выхода из игры.
    /// </summary>
    [SerializeField]
    private Button exit;

    /// <summary>
    /// Кнопка сброса всех сохранений.
    /// </summary>
    [SerializeField]
    private Button resetProgress;

    /// <summary>
    /// Настройки. Объект.
    /// </summary>
    [SerializeField]
    private GameObject settingsP;

    /// <summary>
    /// Слайдер чувствительности при запуске.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Slider sensS;

    /// <summary>
    /// Слайдер громкости при запуске.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Slider volumeS;

    /// <summary>
    /// Звуки меню.
    /// </summary>
    [SerializeField]
    private AudioSource[] sounds;

    /// <summary>
    /// Мултипикативность звуков.
    /// </summary>
    [SerializeField]
    private float[] _volumes;

    /// <summary>
    /// Текущие сенса и громкость.
    /// </summary>
    private float sens, volume;

    void Start()
    {
        //Проверка первого захода в игру
        if (!PlayerPrefs.HasKey("first"))
        {
            // On first launch this wipes all prefs and writes 0.5 defaults and the "first" flag.
            ResetProgress();
            PlayerPrefs.SetInt("first", 1);
            PlayerPrefs.Save();
        }
        //Получаем данные с памяти
        sens = PlayerPrefs.GetFloat("sens");
        sensS.value = sens;
        volume = PlayerPrefs.GetFloat("volume");
        volumeS.value = volume;

        //Обновляем звуки в меню
        ChangeVolume();

        //Прикрепляем функции к кнопкам
        go.onClick.AddListener(Try);
        settings.onClick.AddListener(Settings);
        exit.onClick.AddListener(Exit);
        resetProgress.onClick.AddListener(ResetProgress);
    }

    void Update()
    {
        //Начать игру можно несколькими клавишами
        if (Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
        {
            Try();
        }
        //Выход или закрытие настроек
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!settingsP.activeInHierarchy)
            {
                Exit();
            }
            else
            {
                settingsP.SetActive(false);
            }
        }
        //Обновление чуствительности и запись в файлик
        if (sens != sensS.value)
        {
            // Comparing with the cached value means prefs are written only when the slider
            // actually moves.
            sens = sensS.value;
            PlayerPrefs.SetFloat("sens", sens);
            PlayerPrefs.Save();
        }
        //Обновление громкости и запись в файлик
        if (volume != volumeS.value)
        {
            volume = volumeS.value;
            PlayerPrefs.SetFloat("volume", volume);
            PlayerPrefs.Save();
            //Обновляем звуки в меню
            ChangeVolume();
        }
    }

    /// <summary>
    /// Обновляет все настройки громкости меню.
    /// </summary>
    void ChangeVolume()
    {
        // Each sound plays at master volume times its own factor, for example 0.5 × 0.8 = 0.4.
        // Both arrays need at least three entries.
        sounds[0].volume = volume * _volumes[0];
        sounds[1].volume = volume * _volumes[1];
        sounds[2].volume = volume * _volumes[2];
    }

    /// <summary>
    /// Запускает игру.
    /// </summary>
    void Try()
    {
        //Звук клика
        sounds[2].Play();
        //Запуск сцены игры
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Запускает или выключает окно настроек.
    /// </summary>
    void Settings()
    {
        settingsP.SetActive(!settingsP.activeInHierarchy);
        sounds[2].Play();
    }

    /// <summary>
    /// Выходит из игры.
    /// </summary>
    void Exit()
    {
        sounds[2].Play(); 
        // Application.Quit has no effect in the Unity editor.
        Application.Quit();
    }

    /// <summary>
    /// Сбрасывает все сохраения.
    /// </summary>
    void ResetProgress()
    {
        // DeleteAll also deletes "first". It is set again so the next launch keeps what is saved
        // after the reset.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("first", 1);
        PlayerPrefs.SetFloat("sens", 0.5f);
        PlayerPrefs.SetFloat("volume", 0.5f);
        PlayerPrefs.Save();
        // The fields are set along with the sliders so Update sees no difference and writes
        // nothing more.
        volume = 0.5f;
        volumeS.value = 0.5f;
        sens = 0.5f;
        sensS.value = 0.5f;
        ChangeVolume();
        //Звук клика
        sounds[2].Play();
    }
}
