using UnityEngine;
using UnityEngine.UI;

//fix la langue : probleme avec la desactivation du scriptet l'utilisation des singleton

public class FixLanggue : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		// Settings live on a manager object that outlives scenes; this copies them back into this
		// scene's menu widgets.
		Language language = GameObject.Find("Language_manager").GetComponent<Language>();
		int lc = language.lc;
		float musicIntensity = language.Mintensity;
		float effectIntensity = language.Sintensity;

		// Any language code other than 0 shows as option 1.
		if (lc == 0)
		{
			GameObject.Find("Language").GetComponent<Dropdown>().value = 0;
		}
		else
		{
			GameObject.Find("Language").GetComponent<Dropdown>().value = 1;

		}
		// Music and effect sliders are restored from the stored intensities.
		GameObject.Find("SliderMusic").GetComponent<Slider>().value = musicIntensity;
		GameObject.Find("SliderSoundEffect").GetComponent<Slider>().value = effectIntensity;

	}

	// Update is called once per frame
	void Update()
	{

	}
}
