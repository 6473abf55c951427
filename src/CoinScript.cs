/*
 * A coin pickup. When a player touches it, it stops colliding and homes in on that player at 20
 * units per second. Only the client that owns the player adds 20 gold. After 0.4 s it asks every
 * client to remove it; the owner of the coin's view destroys the networked object, and the other
 * clients drop only this script.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;

public class CoinScript : MonoBehaviour
{
    private PhotonView view;
    PlayerScript player;
    bool follow = false;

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
            // player is assigned in the same OnTriggerEnter2D call that sets follow, so it is set
            // before this runs.
            transform.position = Vector2.MoveTowards(transform.position, player.GetComponent<Transform>().position, 20 * Time.deltaTime);
        }
    }


    void CreateGold(int x, int y)
    {
    }

    IEnumerator Mort()
    {
        yield return new WaitForSeconds(0.4f);
        view.RPC("DestroyCoin", PhotonTargets.All, null);

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            GetComponent<CircleCollider2D>().enabled = false;
            follow = true;
            player = other.GetComponent<PlayerScript>();
            transform.position = Vector2.MoveTowards(transform.position, player.GetComponent<Transform>().position, 2 * Time.deltaTime);
            // The ownership check stops each client's copy of the coin from crediting the gold
            // again; UpdateGold still runs everywhere.
            if (player.GetComponent<PhotonView>().isMine) { player.gold_amount += 20; }
            player.UpdateGold();
            StartCoroutine("Mort");
        }

    }

    [PunRPC]
    void DestroyCoin()
    {
        if (view.isMine)
        {
            PhotonNetwork.Destroy(view);
        }
        Destroy(this);
    }

}
