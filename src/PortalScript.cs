/*
 * Teleports every player to a fixed point when a player touches this trigger, and can also spawn a
 * networked boss. The teleport is sent as a "TP" RPC through each player's view to all clients.
 * Spawning the boss and setting the hub flags happen only on the client that owns the entering
 * player.
 */
using UnityEngine;

public class PortalScript : MonoBehaviour
{
    /// <summary>
    /// x, y and z together give the one destination that every player is sent to.
    /// </summary>
    public float x;
    public float y;
    public float z;
    public bool IsportalLvl2;

    public bool BossLv2;
    public bool BossLv3;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            Vector3 position = new Vector3(x, y, z);
            // Every client whose trigger fires runs this loop, and each one sends the RPC for
            // every player object to all clients.
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
            foreach (GameObject player in players)
            {
                player.GetComponent<PlayerScript>().view.RPC("TP", PhotonTargets.All, position);
            }


            // Other clients also see this trigger, so this check lets only the owner of the
            // entering player create a boss.
            if (collider.GetComponent<PlayerScript>().view.isMine)
            {
                if (BossLv2)
                {
                    GameObject.Find("HubManager").GetComponent<Hub>().BossLv2 = true;
                    // PhotonNetwork.Instantiate creates the boss on all clients, but its Bosslv2
                    // script is switched on only for the copy returned here.
                    GameObject spawnBossLv2 = PhotonNetwork.Instantiate("RobotBossLv2", new Vector3(380.8f, 239.2f, 0f), Quaternion.identity, 0);
                    spawnBossLv2.GetComponent<Bosslv2>().enabled = true;

                    //synchronisation de la barre de vie
                    GameObject[] players2 = GameObject.FindGameObjectsWithTag("Player");
                    foreach (GameObject player in players2)
                    {
                        // The "synchrohub2" RPC goes out through every player's view to all
                        // clients right after the level 2 boss spawns.
                        player.GetComponent<PlayerScript>().view.RPC("synchrohub2", PhotonTargets.All);
                    }
                }


                if (BossLv3)
                {
                    // The level 3 boss follows the same pattern, but no RPC is sent afterwards.
                    GameObject spawnBossLv3 = PhotonNetwork.Instantiate("DragonBossLv3", new Vector3(224f, -24f, 0), Quaternion.identity, 0);
                    GameObject.Find("HubManager").GetComponent<Hub>().BossLv3 = true;
                    spawnBossLv3.GetComponent<BossLv3>().enabled = true;

                }


            }
        }
    }
}
