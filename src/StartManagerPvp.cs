/*
 * Manages the PvP waiting room and the end of the match. Start sets the labels in French or
 * English from Language.lc, shows the player count out of 4, colours one slot image per player,
 * turns on scene sync and spawns the local player. The join and leave callbacks keep the count and
 * slot colours up to date. The Start button sends the StartGame RPC to all clients. Win waits 2
 * seconds, counts the living players and, when at most one is left, shows the winner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartManagerPvp : MonoBehaviour
{
    int lc;
    public Text nbrPlayer;
    public GameObject PlayerPrefab;
    public Text panelWin;
    public GameObject Leave;

    void Start()
    {
        // lc 0 selects French, and any other value selects English.
        lc = FindObjectOfType<Language>().lc;
        if (lc == 0)
        {
            GameObject.Find("StartTEXT").GetComponent<Text>().text = "Commencez";
            GameObject.Find("LeaveTEXT").GetComponent<Text>().text = "Quittez";
            GameObject.Find("WaitForPlayer").GetComponent<Text>().text = "En attente de joueur ...";
        }
        else
        {
            GameObject.Find("StartTEXT").GetComponent<Text>().text = "Start";
            GameObject.Find("LeaveTEXT").GetComponent<Text>().text = "Leave";
            GameObject.Find("WaitForPlayer").GetComponent<Text>().text = "Waitting for player ...";
        }

        nbrPlayer.text = "[" + PhotonNetwork.room.PlayerCount + "/4]";

        // Colours the slots PlayerNb1 to PlayerNbN, so with 3 players PlayerNb1, PlayerNb2 and
        // PlayerNb3 turn green.
        for (int i = 1; i < PhotonNetwork.room.PlayerCount+1; i++)
        {
            GameObject.Find("PlayerNb" + i).GetComponent<Image>().color = Color.green;

        }

        // With scene sync on, PhotonNetwork.LoadLevel called by the master client is followed by
        // the other clients in the room.
        PhotonNetwork.automaticallySyncScene = true;
        GameObject player = PhotonNetwork.Instantiate(this.PlayerPrefab.name, new Vector3(-10.78546f, 11.05012f, 0), Quaternion.identity, 0);
        player.GetComponent<StartPlayer>().enabled = true;
        // Only this client's copy gets its StartPlayer and camera switched on.
        player.GetComponentInChildren<Camera>().enabled = true;
    }



    void OnPhotonPlayerDisconnected() //fonction appele pour tous le monde(enfin dans cette room)
    {
        nbrPlayer.text = "[" + PhotonNetwork.room.PlayerCount + "/4]";
        // PlayerCount has already dropped, so count + 1 is the slot that was freed. For example,
        // going from 3 players to 2 turns PlayerNb3 white.
        GameObject.Find("PlayerNb" + (PhotonNetwork.room.PlayerCount+1)).GetComponent<Image>().color = Color.white;

    }
    void OnPhotonPlayerConnected(PhotonPlayer Player) //fonction appele pour tous le monde(enfin dans cette room)
    {
        nbrPlayer.text = "[" + PhotonNetwork.room.PlayerCount + "/4]";
        // PlayerCount already includes the new player, so going from 2 players to 3 turns
        // PlayerNb3 green.
        GameObject.Find("PlayerNb" + (PhotonNetwork.room.PlayerCount)).GetComponent<Image>().color = Color.green;

    }

    // Update is called once per frame
    void Update()
    {
        
    }

 

    public void OnPressButtonLeave()
    {
        PhotonNetwork.Disconnect();
        SceneManager.LoadScene("Menu");
    }

    public void OnPressButtonStart()
    {
        GameObject localPlayer = GameObject.FindGameObjectWithTag("Player");
        // The RPC is sent through the first Player-tagged object that is found, and it reaches all
        // clients.
        localPlayer.GetComponent<StartPlayer>().view.RPC("StartGame",PhotonTargets.All);

    }

    public void Win()
    {
        StartCoroutine("WIN");
    }

    IEnumerator WIN()
    {
        // Waits 2 seconds before counting the players who are still alive.
        yield return new WaitForSeconds(2);
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        {
            int alive = 0;
            string player_name = "";
            foreach (GameObject player in players)
            {
                if (player.GetComponent<PlayerScript>().is_alive == true)
                {
                    alive++;
                    // Each living player overwrites the name, so when one is alive this is the
                    // winner's NickName.
                    player_name = player.GetPhotonView().owner.NickName;
                }

            }
            // When alive is 0, player_name stays empty and shows as "Nobody" or "personne n'a
            // gagné".
            if (alive <= 1)
            {
                
                
                // Runs only when at most one player is alive, and lc is read again here from the
                // Language_manager object.
                int lc = GameObject.Find("Language_manager").GetComponent<Language>().lc;
                // Here lc 1 gives English and lc 0 gives French, and any other value shows
                // nothing.
                if (lc == 1)
                {
                    panelWin.enabled = true;
                    Leave.SetActive(true);
                    if (player_name == "")
                    {
                        player_name = "Nobody";
                    }
                    panelWin.text = player_name + " has won !";
                }
                if (lc == 0)
                {
                    panelWin.enabled = true;
                    Leave.SetActive(true);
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
}
