using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Arena player component; i is this player's spawn slot.
/// </summary>
public class StartPlayer : MonoBehaviour
{
    public PhotonView view;
    public int i;

    // Awake runs on every copy, also those whose StartPlayer stays disabled
    void Awake ()
    {
        view = GetComponent<PhotonView>();
        // Zero-based slot taken from the owner's actor number, e.g. the third player in gets 2 on
        // every client.
        i = view.owner.ID - 1;
    }

    /// <summary>
    /// Runs on every client. It hides the lobby panel, enables the damage circle and each player's
    /// controls, then moves each player to its slot corner.
    /// </summary>
    [PunRPC]
    public void StartGame()
    {
        GameObject.Find("Panel").SetActive(false);

        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        Object.FindObjectOfType<DamageCircle>().enabled = true;
        foreach (GameObject player in players)
        {
            player.GetComponent<PlayerScript>().enabled = true;
            player.GetComponentInChildren<WeaponScript>().enabled = true;
            player.GetComponent<PlayerScript>().br = true;
            int i = player.GetComponent<StartPlayer>().i;
            // Slots 0 to 3 map to four corners; any other value leaves the player where it stands.
            if (i == 0)/*spawn du joueur*/
            {
                player.GetComponent<Transform>().transform.position = new Vector3(-30f, -36f, 0f);
            }
            if (i == 1)
            {
                player.GetComponent<Transform>().transform.position = new Vector3(35f, -35f, 0f);
            }
            if (i == 2)
            {
                player.GetComponent<Transform>().transform.position = new Vector3(35f, 35f, 0f);
            }
            if (i == 3)
            {
                player.GetComponent<Transform>().transform.position = new Vector3(-30f, 35f, 0f);
            }
        }

    }
}
