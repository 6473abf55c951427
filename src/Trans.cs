using UnityEngine;
using UnityEngine.UI;

public class Trans : MonoBehaviour
{

    public Text GameOver;
    public Text Diabe;

    // Start is called before the first frame update
    void Start()
    {
        
        // Language code 0 switches the texts to French; any other value keeps the scene's texts.
        if (FindObjectOfType<Language>().lc == 0)
        {
            GameOver.text = "Vous avez perdu";
            Diabe.text = "Vous êtes mort du diabète";
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
