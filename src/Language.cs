using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings manager on "Language_manager": language (0 French, 1 English) and the music and
/// effect volumes. One instance lives across scene loads.
/// </summary>
public class Language : MonoBehaviour
{
    public int lc = 0;
    public float Mintensity = 1f;
    public float Sintensity = 1f;
    static Language instance;

    void Awake()
    {
        if (instance != null)
        {
            // A reloaded scene brings a second manager; the first one is kept.
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // The option screen's widgets exist only in that scene; FixLanggue fills them on start.
        GameObject language = GameObject.Find("Language");
        if (language != null)
        {
            lc = language.GetComponent<Dropdown>().value;
            Mintensity = GameObject.Find("SliderMusic").GetComponent<Slider>().value;
            Sintensity = GameObject.Find("SliderSoundEffect").GetComponent<Slider>().value;
        }
    }
}
