using System.Collections;
using UnityEngine;

/// <summary>
/// OneEye's laser spell: hurts other players and zombies it touches, and is removed after one
/// second.
/// </summary>
public class LaserScript : MonoBehaviour
{
    private PhotonView view;
    public PlayerScript player;

    void Awake()
    {
        view = GetComponent<PhotonView>();
    }

    void Start()
    {
        StartCoroutine("DestroyCorotine");
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PlayerScript victim = other.GetComponent<PlayerScript>();
            // Compares views so the caster is never hit by their own laser.
            if (player.view != victim.view)
            {
                victim.Actual_health -= 20;
                victim.Life_bar(victim.Max_health, victim.Actual_health);
            }
        }
        if (other.tag == "Zombie")
        {
            other.GetComponent<ZombieScript>().health -= 20;
        }
    }

    IEnumerator DestroyCorotine()
    {
        yield return new WaitForSeconds(1);
        view.RPC("Destroy", PhotonTargets.All);
    }

    [PunRPC]
    void Destroy()
    {
        if (view.isMine)
        {
            PhotonNetwork.Destroy(view);
        }
        Destroy(gameObject);
    }
}
