/*
 * Projectile that flies straight at 20 units per second and splits into two side bullets. It
 * splits half a second after spawning, or sooner when it strikes a zombie, which loses 30 health.
 * In both cases it then sends Destroy to every client. Any player it touches, other than the
 * caster, loses 30 health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VelkozScript : MonoBehaviour  {
    private PhotonView view;
    public GameObject bullet;
    public PlayerScript lanceur;

    void Start() {
      view = this.GetComponent<PhotonView>();
      // One Range coroutine: half a second later it spawns a pair of bullets and sends Destroy.
      StartCoroutine("Range");
      }
    
    void Update() {
        transform.position += transform.right * Time.deltaTime * 20;
    }

    void OnTriggerEnter2D(Collider2D other) {
      if (other.tag == "Player") {
      PlayerScript player = other.GetComponent<PlayerScript>();
          // The caster, set as lanceur by SpellScript, is exempt.
          if (player != lanceur) {
             player.Actual_health -= 30;
             player.Life_bar(player.Max_health, player.Actual_health);
          }
     }
      if (other.tag == "Zombie")
      {
        ZombieScript zombie = other.gameObject.GetComponent<ZombieScript>();
        zombie.health -= 30;

         Vector3 pos = this.transform.position;
         Quaternion rotation = this.transform.rotation;
         // Splits into bullets at +90 and -90 degrees of the flight direction, on the owner only.
         if (view.isMine) {
         PhotonNetwork.Instantiate(bullet.name, pos, Quaternion.Euler(0, 0, rotation.eulerAngles.z + 90), 0);
         PhotonNetwork.Instantiate(bullet.name, pos, Quaternion.Euler(0, 0, rotation.eulerAngles.z - 90), 0);
         }
         StartCoroutine("Prock");
        }
    }

        IEnumerator Prock() {
            yield return new WaitForSeconds(0);
            view.RPC("Destroy", PhotonTargets.All);
        }

        IEnumerator Range() {
            yield return new WaitForSeconds(.5f);
            Vector3 pos = this.transform.position;
            // eulerAngles.z runs from 0 to 360, so a velkoz flying at 30 degrees splits into
            // bullets at 120 and -60.
            float angle = this.transform.rotation.eulerAngles.z;
            if (view.isMine) {
            PhotonNetwork.Instantiate(bullet.name, pos, Quaternion.Euler(0, 0, angle + 90), 0);
            PhotonNetwork.Instantiate(bullet.name, pos, Quaternion.Euler(0, 0, angle - 90), 0);
            }
            view.RPC("Destroy", PhotonTargets.All);
        }

        [PunRPC]
        void Destroy() {
          // The owner removes the network object, and each client removes this script component.
          if (view.isMine)
              PhotonNetwork.Destroy(view);
              Destroy(this);
        }

}
