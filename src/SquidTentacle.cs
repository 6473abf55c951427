/*
 * Timed tentacle hazard. A coroutine started in Start enables its 2D collider after one second,
 * and one second later the owner sends Destroy to every client. While the collider is on, any
 * object tagged Player that enters it loses 20 health and has its life bar redrawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquidTentacle : MonoBehaviour {
    private PhotonView view;

    void Start() {
        view = this.GetComponent<PhotonView>();
        StartCoroutine("DestroyCorotine");
    }

    void Update() {
    }

    IEnumerator DestroyCorotine() {
        yield return new WaitForSeconds(1);
        view.GetComponent<Collider2D>().enabled = true;
        yield return new WaitForSeconds(1);
        if (view.isMine)
            view.RPC("Destroy", PhotonTargets.All);
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            PlayerScript player = other.GetComponent<PlayerScript>();
            player.Actual_health -= 20;
            player.Life_bar( player.Max_health, player.Actual_health);
        }
    }
    [PunRPC]
    void Destroy() {
        if (view.isMine)
            PhotonNetwork.Destroy(view);
        Destroy(this);
    }
}
