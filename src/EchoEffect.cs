using UnityEngine;

public class EchoEffect : MonoBehaviour
{
    float startTimeBtwSpawns = 2f;
    public GameObject echo;
    float timeBtwSpawns;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Spawns an echo copy every 2 seconds; the first frame spawns at once because timeBtwSpawns
        // starts at 0.
        if (timeBtwSpawns <= 0)
        {
            Instantiate(echo, transform.position, Quaternion.identity);
            timeBtwSpawns = startTimeBtwSpawns;

        }

        else
        {
            timeBtwSpawns -= Time.deltaTime;
        }

    }
}
