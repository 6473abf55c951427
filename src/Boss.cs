using System.Collections;
using UnityEngine;

/// <summary>
/// Octopus boss of level 1. Hub.Timer enables it on the spawning client, which then drops a
/// tentacle on every player every few seconds and summons squids beside itself.
/// </summary>
public class Boss : MonoBehaviour
{
    public int health = 1000;
    public GameObject tentacle;
    public GameObject squid;
    public float tentacle_delay = 4f;
    public float squid_delay = 10f;
    PhotonView view;

    void Awake()
    {
        // Set in Awake so the disabled copies on other clients can still run the Destroy RPC.
        view = GetComponent<PhotonView>();
    }

    void Start()
    {
        StartCoroutine("Phase1");
        StartCoroutine("Phase2");
    }

    void Update()
    {
        if (health <= 0)
        {
            view.RPC("Destroy", PhotonTargets.All);
        }
    }

    /// <summary>
    /// A tentacle under each player; its collider turns on after a second, so players can dodge.
    /// </summary>
    IEnumerator Phase1()
    {
        yield return new WaitForSeconds(tentacle_delay);
        foreach (GameObject who in GameObject.FindGameObjectsWithTag("Player"))
        {
            PhotonNetwork.Instantiate(tentacle.name, who.transform.position, Quaternion.identity, 0);
        }
        StartCoroutine("Phase1");
    }

    /// <summary>
    /// Two squids on either side of the boss.
    /// </summary>
    IEnumerator Phase2()
    {
        yield return new WaitForSeconds(squid_delay);
        PhotonNetwork.Instantiate(squid.name, transform.position + new Vector3(-6, 0, 0), Quaternion.identity, 0);
        PhotonNetwork.Instantiate(squid.name, transform.position + new Vector3(6, 0, 0), Quaternion.identity, 0);
        StartCoroutine("Phase2");
    }

    [PunRPC]
    void Destroy()
    {
        if (view.isMine)
        {
            PhotonNetwork.Destroy(view);
        }
        // The whole object goes, so the "BossLv1" count that ends level 1 drops to zero.
        Destroy(gameObject);
    }
}
