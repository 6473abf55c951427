using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;

/// <summary>
/// A healing potion pickup. When a player touches it, it homes in on that player at 20 units per
/// second, and only the client that owns the player heals it by up to 20 health without exceeding
/// the maximum. After 0.4 s it asks every client to remove it; the owner destroys the networked
/// object and the others drop only this script.
/// </summary>
public class HealingPotion : MonoBehaviour
{
    private PhotonView view;
    bool follow = false;
    PlayerScript player;

    // Use this for initialization
    void Start()
    {

        view = GetComponent<PhotonView>();

    }

    // Update is called once per frame
    void Update()
    {
        if (follow == true)
        {
            transform.position = Vector2.MoveTowards(transform.position, player.GetComponent<Transform>().position, 20 * Time.deltaTime);
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            follow = true;
            GetComponent<BoxCollider2D>().enabled = false;
            player = other.GetComponent<PlayerScript>();
            transform.position = Vector2.MoveTowards(transform.position, player.GetComponent<Transform>().position, 2 * Time.deltaTime);
            // The ownership check applies the heal once, on the player's own client, and refreshes
            // that client's life bar.
            if (player.GetComponent<PhotonView>().isMine)
            {
                // With Max_health 100: health 85 is at least 80, so it becomes 100; health 50
                // becomes 70.
                if (player.Actual_health >= player.Max_health - 20)
                {
                    player.Actual_health = player.Max_health;
                }
                else
                {
                    player.Actual_health += 20;
                }
                player.Life_bar(player.Max_health, player.Actual_health);
            }
            StartCoroutine("Mort");
        }

    }

    IEnumerator Mort()
    {
        yield return new WaitForSeconds(0.4f);
        view.RPC("DestroyHeal", PhotonTargets.All, null);

    }

    [PunRPC]
    void DestroyHeal()
    {
        if (view.isMine)
        {
            PhotonNetwork.Destroy(view);
        }
        Destroy(this);
    }

}
