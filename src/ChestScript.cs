/*
 * Opens a networked chest when a player touches it. The touch plays the opening animation and has
 * the master client scatter a key, a healing potion and three coins around the chest half a second
 * later. One second after the touch, every client is asked to remove the chest. Loot is placed
 * around the position cached in Start, not the chest's current position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;


public class ChestScript : MonoBehaviour
{
    /// <summary>
    /// x and y hold the chest position read in Start; each loot offset is added to them.
    /// </summary>
    float x;
    float y;
    /// <summary>
    /// The opened flag and the disabled box collider together keep the opening sequence from
    /// running twice on one client.
    /// </summary>
    private bool opened = false;
    private PhotonView view;

    private Animator anim;


    void Start()
    {
        x = transform.position.x;
        y = transform.position.y;
        view = GetComponent<PhotonView>();
        anim = GetComponent<Animator>();

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Every client that sees the touch runs this for itself; colliders not tagged "Player" are
    /// ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (opened == false)
        {

            if (other.tag == "Player")
            {
                GetComponent<BoxCollider2D>().enabled = false;
                anim.SetFloat("opened", 1);
                // Only the master drops the loot, so it appears once for the room.
                if (PhotonNetwork.isMasterClient) { StartCoroutine("SpawnObjectCorotine"); }
                StartCoroutine("DestroyCorotine");
                opened = true;
            }
        }

    }
    /// <summary>
    /// Integer Random.Range excludes its upper bound, so each offset is -5 to 4. For example, dx =
    /// -5 and dy = 4 place the item at (x - 5, y + 4).
    /// </summary>
    IEnumerator SpawnObjectCorotine()
    {
        yield return new WaitForSeconds(0.5f);
        int dx = Random.Range(-5, 5);
        int dy = Random.Range(-5, 5);
        PhotonNetwork.Instantiate("Key", new Vector3(x + dx, y + dy, 0), Quaternion.identity, 0);
        dx = Random.Range(-5, 5);
        dy = Random.Range(-5, 5);
        PhotonNetwork.Instantiate("HealingPotion", new Vector3(x + dx, y + dy, 0), Quaternion.identity, 0);
        for (int m = 0; m < 3; m++)
        {
            dx = Random.Range(-5, 5);
            dy = Random.Range(-5, 5);
            PhotonNetwork.Instantiate("Coin", new Vector3(x + dx, y + dy, 0), Quaternion.identity, 0);
        }
    }
    /// <summary>
    /// The one-second wait is longer than the 0.5 s loot delay, so the master spawns the loot
    /// before the removal request goes out.
    /// </summary>
    IEnumerator DestroyCorotine()
    {
        yield return new WaitForSeconds(1);
        view.RPC("Destroy", PhotonTargets.All, null);
    }
    [PunRPC]
    void Destroy()
    {
        // Only the owning client calls PhotonNetwork.Destroy, which removes the chest for the
        // whole room. Destroy(this) then drops only this script component on each client.
        if (view.isMine)
        {
            PhotonNetwork.Destroy(view);
        }
        Destroy(this);
    }
}
