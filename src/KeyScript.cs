/*
 * A key pickup. When a player touches it, the key flag that DoorScript checks is set, the player's
 * key icon shows sprite sp in full white with its aspect preserved, and the key object is
 * destroyed over the network.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon;


public class KeyScript : MonoBehaviour
{
    public Sprite sp;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }



    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            PlayerScript player = other.GetComponent<PlayerScript>();
            player.key = true;
            // uiclé is the player's UI object whose Image is replaced with the key sprite.
            player.uiclé.GetComponent<Image>().sprite = sp;
            player.uiclé.GetComponent<Image>().color = Color.white;
            player.uiclé.GetComponent<Image>().preserveAspect = true;
            PhotonNetwork.Destroy(this.gameObject);
        }

    }

}
