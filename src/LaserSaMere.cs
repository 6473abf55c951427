using UnityEngine;

/// <summary>
/// Laser of boss 2. Bosslv2 turns it through SetZ right after spawning it; any player touching it
/// loses health.
/// </summary>
public class LaserSaMere : MonoBehaviour
{
    public PhotonView view;

    void Awake()
    {
        // Bosslv2 reads view right after PhotonNetwork.Instantiate, before Start would run.
        view = GetComponent<PhotonView>();
    }

    [PunRPC]
    public void SetZ(int z)
    {
        transform.rotation = Quaternion.Euler(0, 0, z);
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
}
