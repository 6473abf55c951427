using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Tron scene manager: spawns the local cycle, starts the round from the start button, plays the
/// music and announces the last cycle left.
/// </summary>
public class StartManager : MonoBehaviour
{
    public GameObject PlayerPrefab;
    public Text panelWin;
    public GameObject Leave;
    public AudioSource music;
    GameObject localPlayer;

    void Start()
    {
        // Each client spawns its own cycle; StartGame later moves it to its corner.
        localPlayer = PhotonNetwork.Instantiate(PlayerPrefab.name, new Vector3(-35f, -19f, 0), Quaternion.identity, 0);
        localPlayer.GetComponentInChildren<Camera>().enabled = true;
    }

    public void OnPressButtonStart()
    {
        PhotonView view = localPlayer.GetPhotonView();
        view.RPC("StartGame", PhotonTargets.All);
        view.RPC("StarSound", PhotonTargets.All);
    }

    public void OnPressButtonLeave()
    {
        PhotonNetwork.Disconnect();
        SceneManager.LoadScene("Menu");
    }

    public void StartMusique()
    {
        music.Play();
    }

    public void Win()
    {
        StartCoroutine("WIN");
    }

    /// <summary>
    /// Two seconds later, with one cycle or none left, shows the winner and the Leave button.
    /// </summary>
    IEnumerator WIN()
    {
        yield return new WaitForSeconds(2);
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        if (players.Length <= 1)
        {
            string player_name = "";
            if (players.Length == 1)
            {
                player_name = players[0].GetPhotonView().owner.NickName;
            }
            panelWin.enabled = true;
            Leave.SetActive(true);
            int lc = GameObject.Find("Language_manager").GetComponent<Language>().lc;
            if (lc == 1)
            {
                if (player_name == "")
                {
                    player_name = "Nobody";
                }
                panelWin.text = player_name + " has won !";
            }
            if (lc == 0)
            {
                if (player_name == "")
                {
                    panelWin.text = "personne n'a gagné";
                }
                else
                {
                    panelWin.text = player_name + " a gagné";
                }
            }
        }
    }
}
