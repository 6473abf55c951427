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
		GameObject obj = GameObject.Find("Language_manager");
		Language script = obj.GetComponent<Language>();
		int i = script.lc;
		float k = script.Mintensity;
		float j = script.Sintensity;

		// Any language code other than 0 shows as option 1.
		if (i == 0)
		{
			GameObject.Find("Language").GetComponent<Dropdown>().value = 0;
		}
		else
		{
			GameObject.Find("Language").GetComponent<Dropdown>().value = 1;

		}
		// Music and effect sliders are restored from the stored intensities.
		GameObject.Find("SliderMusic").GetComponent<Slider>().value = k;
		GameObject.Find("SliderSoundEffect").GetComponent<Slider>().value = j;

	}

	// Update is called once per frame
	void Update()
	{

	}
}
