using UnityEngine;

/// <summary>
/// Enemy that runs at the nearest player and hurts any player whose collider enters its trigger.
/// At health 0 or less it is removed on every client, the master dropping a coin or a potion.
/// </summary>
public class ZombieScript : MonoBehaviour
{
    public float speed = 3f;
    public int health = 30;
    private bool dropped;
    private bool dead;
    private PhotonView view;

    void Awake()
    {
        view = GetComponent<PhotonView>();
    }

    void Update()
    {
        if (health <= 0)
        {
            // dead keeps this client from sending the death RPC again on the next frames.
            if (!dead)
            {
                dead = true;
                view.RPC("MortRPC", PhotonTargets.All);
            }
            return;
        }

        Transform target = null;
        float best = 0;
        foreach (GameObject who in GameObject.FindGameObjectsWithTag("Player"))
        {
            float distance = Vector2.Distance(transform.position, who.transform.position);
            if (target == null || distance < best)
            {
                target = who.transform;
                best = distance;
            }
        }
        if (target != null)
        {
            transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PlayerScript player = other.GetComponent<PlayerScript>();
            player.Actual_health -= 20;
            player.Life_bar(player.Max_health, player.Actual_health);
        }
    }

    [PunRPC]
    void MortRPC()
    {
        dead = true;
        // Several clients may each send the RPC; the drop happens once, on the master.
        if (!dropped && PhotonNetwork.isMasterClient)
        {
            // Integer Range excludes the max: even odds of a coin or a potion.
            if (Random.Range(0, 2) == 0)
            {
                PhotonNetwork.Instantiate("Coin", transform.position, Quaternion.identity, 0);
            }
            else
            {
                PhotonNetwork.Instantiate("HealingPotion", transform.position, Quaternion.identity, 0);
            }
        }
        dropped = true;
        if (view.isMine)
        {
            PhotonNetwork.Destroy(view);
        }
        Destroy(gameObject);
    }
}
