/*
 * Rotor attack that trails its caster, moving each frame toward a point 2 units above the caster
 * at up to 20 units per second. After one second it is removed on every client. Players it touches
 * lose 30 health unless their PhotonView is the caster's, and zombies lose 15.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tondeuse : MonoBehaviour {
    private PhotonView view;
    public PlayerScript player;

    void Start() {
        view = this.GetComponent<PhotonView>();

        StartCoroutine("DestroyCorotine");
    }

    void Update() {
        Vector3 pos = player.GetComponent<Transform>().position;
        pos.y += 2;
        transform.position = Vector2.MoveTowards(transform.position, pos, 20 * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            PlayerScript victim = other.GetComponent<PlayerScript>();
            if (player.view != victim.view) {
                victim.Actual_health -= 30;
                victim.Life_bar(victim.Max_health, victim.Actual_health);
            }

        }
        if (other.tag == "Zombie") {
            ZombieScript zombie = other.GetComponent<ZombieScript>();
            zombie.health -= 15;

        }

    }

    IEnumerator DestroyCorotine() {
        yield return new WaitForSeconds(1);
        view.RPC("Destroy", PhotonTargets.All);
    }

    [PunRPC]
    void Destroy() {
        if (view.isMine)
            PhotonNetwork.Destroy(view);
        Destroy(this);
    }
}
