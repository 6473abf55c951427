using UnityEngine;

public class EchoEffect : MonoBehaviour
{
    float start = 2f;
    public GameObject echo;
    float timebtspawn;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Spawns an echo copy every 2 seconds; the first frame spawns at once because timebtspawn
        // starts at 0.
        if (timebtspawn <= 0)
        {
            GameObject instance = (GameObject)Instantiate(echo, transform.position, Quaternion.identity);
            timebtspawn = start;

        }

        else
        {
            timebtspawn -= Time.deltaTime;
        }

    }
}
