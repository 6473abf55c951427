/*
 * Moves a networked projectile each frame toward a player found at Start and deals 20 damage to
 * any player it touches. It is removed either on a hit or i seconds after it starts moving, each
 * time through a "Destroy" RPC sent to all clients.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Projectille : MonoBehaviour
{
    public float speed;
    public float i = 1f;
    private PhotonView view;
    private Transform player;
    private Vector2 target;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        target = new Vector2(player.position.x, player.position.y);
        view = GetComponent<PhotonView>();
    }


    // Update is called once per frame
    void Update()
    {
        // The target is read again every frame, so the projectile keeps homing on the player.
        transform.position = Vector2.MoveTowards(transform.position, player.position, speed * Time.deltaTime);

        // Each coroutine started here waits i seconds (1 by default) and then sends the Destroy
        // RPC.
        StartCoroutine("Destroy1sec");
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PlayerScript player = other.GetComponent<PlayerScript>();
            // For example, 100 health becomes 80, and the life bar is then redrawn from the max
            // and current values.
            player.Actual_health -= 20;
            Debug.Log(player.Actual_health);
            player.Life_bar(player.Max_health, player.Actual_health);
            view.RPC("Destroy", PhotonTargets.All);
        }
    }

    IEnumerator Destroy1sec()
    {
        yield return new WaitForSeconds(i);

        view.RPC("Destroy", PhotonTargets.All);
    }

    [PunRPC]
    private void Destroy()
    {
        // Only the owner calls PhotonNetwork.Destroy, which removes the object on all clients.
        if (view.isMine)
        {
            PhotonNetwork.Destroy(view);
        }
        // Destroy(this) removes this component, not the GameObject.
        Destroy(this);
    }
}
