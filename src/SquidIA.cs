/*
 * Enemy that holds a set distance from one player, shoots at a fixed interval, and dies with a
 * random drop. Start fixes the first object tagged Player as its only target and primes the shot
 * timer. Update walks toward the target, holds still or backs off according to the distance. The
 * owning client spawns projectiles and, when health reaches zero, broadcasts MortRPC, which plays
 * the death animation and starts Mort on every client.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquidIA : MonoBehaviour
{
    public float speed;
    public float stoppingDistance;
    public float retreatDistance;
    public int health;
    private bool dropped;
    private bool dead;
    private PhotonView view;
    private Transform target;
    private Animator anim;
    private float distance;
    private float timeBtwShots;
    public float startTimeBtwShots;
    public GameObject projectille;

    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        anim = GetComponent<Animator>();
        view = GetComponent<PhotonView>();
        distance = Vector2.Distance(transform.position, target.position);
        timeBtwShots = startTimeBtwShots;
    }

    void Update()
    {
        if (Vector2.Distance(transform.position, target.position) > stoppingDistance)
        {
            transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        }
        else if (Vector2.Distance(transform.position, target.position) < stoppingDistance && Vector2.Distance(transform.position, target.position) > retreatDistance)
        {
            transform.position = transform.position;
        }
        else if (Vector2.Distance(transform.position, target.position) < retreatDistance)
        {
            // A negative step makes MoveTowards move away from the target, so the squid backs off
            // at the same speed it approaches.
            transform.position = Vector2.MoveTowards(transform.position, target.position, -speed * Time.deltaTime);
        }
        // The owner fires every startTimeBtwShots seconds; the first shot waits one full interval.
        if (timeBtwShots <= 0 && view.isMine)
        {
            PhotonNetwork.Instantiate(projectille.name, transform.position, Quaternion.identity, 0);
            timeBtwShots = startTimeBtwShots;
        }
        else
        {
            timeBtwShots -= Time.deltaTime;
        }

        // The owner sends MortRPC to all clients once, when health reaches zero.
        if (health <= 0 && view.isMine && !dead)
        {
            dead = true;
            view.RPC("MortRPC", PhotonTargets.All);
        }
    }

  
    IEnumerator Mort()
    {
        yield return new WaitForSeconds(1);
        if (!dropped) {
            // Range with ints excludes the upper bound, so i is 0 or 1: 0 drops a Coin and 1 a
            // HealingPotion. Only the master client spawns the drop, so each death yields a single
            // item even though every client runs Mort.
            int i = Random.Range(0, 2);
            if (i == 0 && PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.Instantiate("Coin", GetComponent<Transform>().position, Quaternion.identity, 0);
            }
            if (i == 1 && PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.Instantiate("HealingPotion", GetComponent<Transform>().position, Quaternion.identity, 0);
            }
        }
        // dropped stops any later run of Mort on this object from dropping a second item.
        dropped = true;
        if (view.isMine)
        {
            PhotonNetwork.Destroy(gameObject);
        }

    }

    [PunRPC]
    void MortRPC()
    {
        anim.SetFloat("mort", 1);
        StartCoroutine(Mort());
    }

}
