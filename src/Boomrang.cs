using System.Collections;
using UnityEngine;

/// <summary>
/// TopHat's boomerang: flies along its right axis, then turns back to the lanceur and is removed
/// when it reaches them. Hurts other players and zombies on the way.
/// </summary>
public class Boomrang : MonoBehaviour
{
    private PhotonView view;
    public PlayerScript lanceur;
    public float speed = 15f;
    public float flight_time = 0.6f;
    private bool back = false;

    void Awake()
    {
        view = GetComponent<PhotonView>();
    }

    void Start()
    {
        StartCoroutine("Retour");
    }

    void Update()
    {
        if (!back)
        {
            transform.position += transform.right * Time.deltaTime * speed;
        }
        else
        {
            Vector3 target = lanceur.transform.position;
            transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
            // The owner decides the arrival, so the removal is sent once.
            if (view.isMine && Vector2.Distance(transform.position, target) < 1f)
            {
                view.RPC("Destroy", PhotonTargets.All);
            }
        }
    }

    IEnumerator Retour()
    {
        yield return new WaitForSeconds(flight_time);
        back = true;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PlayerScript player = other.GetComponent<PlayerScript>();
            if (lanceur.view != player.view)
            {
                player.Actual_health -= 20;
                player.Life_bar(player.Max_health, player.Actual_health);
            }
        }
        if (other.tag == "Zombie")
        {
            other.GetComponent<ZombieScript>().health -= 20;
        }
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
