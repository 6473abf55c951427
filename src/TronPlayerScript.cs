/*
 * Runs one light-cycle per player in a networked round. StartGame, sent as an RPC, hides the lobby
 * panel, moves every cycle to a start point chosen by its index, and starts StartWall, which sets
 * Ingame one second later. From then on, the owner's FixedUpdate sends SpawnWall with its
 * position, rotation and index, and each client builds and colours a local wall piece. Touching a
 * Wall-tagged collider calls StartManager.Win and has the cycle removed on every client through
 * the Destroy RPC.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Light-cycle player: the owner's cycle always moves toward the cursor and, once in game, drops a
/// wall piece on every client each physics step.
/// </summary>
public class TronPlayerScript : MonoBehaviour
{
    public float speed = 1;
    private bool lookleft = true;
    public bool IsAlive = true;
    public PhotonView view;
    public GameObject tron;
    public int i;
    public bool Ingame;
 
    void Start()
    {
        view = GetComponent<PhotonView>();
        // Index taken from the owner's actor number, so the nth joiner's cycle gets n-1 on every
        // client; it picks the start corner and wall colour.
        i = view.owner.ID - 1;
        Debug.Log(i);
    }


    void FixedUpdate()
    {
        // Only the owner steers its cycle and lays its wall.
        if (!view.isMine) { return; }
        Animator anim = GetComponent<Animator>();
        float x = Input.GetAxis("Horizontal");
        float y = Input.GetAxis("Vertical");

        Vector3 mousePos = Input.mousePosition;
        mousePos.z = 20;
        Vector3 objectPos = Camera.main.ScreenToWorldPoint(mousePos);
        float AngleRad = Mathf.Atan2(objectPos.y - transform.localPosition.y, objectPos.x - transform.localPosition.x);
        float angle = (180 / Mathf.PI) * AngleRad;
        // Faces the cursor each step, with 0 degrees pointing to the right.
        transform.rotation = Quaternion.Euler(0, 0, angle);

        // Moves 10 units per second along its facing, whatever the input axes say.
        transform.position += transform.right * Time.deltaTime*10;
        float move = Mathf.Abs(x) + Mathf.Abs(y);
        // The input axes only drive the animation and the sprite flip; they do not steer.
        anim.SetFloat("speed", move);


        if (x < 0 && !lookleft) {
            Flip();
        } else if (x > 0 && lookleft) {
            Flip();
        }

        if (Ingame)
        {
            view.RPC("SpawnWall", PhotonTargets.All, transform.position, transform.rotation, i);
        }
        

    }
    void Flip() {
        lookleft = !lookleft;
        gameObject.GetComponent<SpriteRenderer>().flipX = !lookleft;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
       
        if (other.tag == "Wall")
        {
            view = GetComponent<PhotonView>();
            // Win is called on this client directly and on every client through Dead.
            FindObjectOfType<StartManager>().Win();
            StartCoroutine("DestroyCorotine");
            view.RPC("Dead", PhotonTargets.All);
            
        }
    }

    [PunRPC]
    public void Dead()
    {
        FindObjectOfType<StartManager>().Win();
    }
 
    [PunRPC]
    public void StartGame()
    {
        GameObject.Find("Panel").SetActive(false);
        // Runs on each client for every Player-tagged object; index 0 to 3 picks one of four start
        // points, and any other index leaves the cycle where it is.
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            player.GetComponent<TronPlayerScript>().StartCoroutine("StartWall");
            int i = player.GetComponent<TronPlayerScript>().i;
            if(i == 0)
            {
                player.GetComponent<Transform>().transform.position = new Vector3(-48, -30, 0);
            }
            if (i == 1)
            {
                player.GetComponent<Transform>().transform.position = new Vector3(-22, -30, 0);
            }
            if (i == 2)
            {
                player.GetComponent<Transform>().transform.position = new Vector3(-40, -8, 0);
            }
            if (i == 3)
            {
                player.GetComponent<Transform>().transform.position = new Vector3(-22, -8, 0);
            }
        }
    }

    IEnumerator DestroyCorotine()
    {
        view.RPC("Destroy", PhotonTargets.All);
        yield return new WaitForSeconds(0);
    }
    [PunRPC]
    void Destroy()
    {
        // The owner removes the network object, and every client removes this script component.
        if (view.isMine)
            PhotonNetwork.Destroy(view);
        Destroy(this);
    }
    [PunRPC]
    public void SpawnWall(Vector3 pos, Quaternion rotation, int index)
    {
        
        // Plain Instantiate, not PhotonNetwork, so each client keeps its own copy of every wall
        // piece. Index 0 to 3 colours it blue, red, green or black, and any other index keeps the
        // prefab colour.
        GameObject wall = Instantiate(tron, pos, rotation);
        if (index == 0)
        {
            wall.GetComponent<SpriteRenderer>().color = Color.blue;
        }
        if (index == 1)
        {
            wall.GetComponent<SpriteRenderer>().color = Color.red;
        }
        if (index == 2)
        {
            wall.GetComponent<SpriteRenderer>().color = Color.green;
        }
        if (index == 3)
        {
            wall.GetComponent<SpriteRenderer>().color = Color.black;
        }

    }

    IEnumerator StartWall()
    {
        // Walls begin one second after StartGame.
        yield return new WaitForSeconds(1);
        Ingame = true;
    }
    [PunRPC]
    public void StarSound()
    {
        FindObjectOfType<StartManager>().StartMusique();
    }

}
