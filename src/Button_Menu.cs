/*
 * Handles menu buttons. On Start it shows the transAnim prefab for 1 s and, when Menu is set,
 * connects to Photon. Buttons that leave the menu disconnect, create transAnimEnd and load a scene
 * 1.5 s later. The solo button joins a one-player room, and the OnJoinedRoom callback then loads
 * the Hub level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Button_Menu : MonoBehaviour
{
  public GameObject transAnim;
  public GameObject transAnimEnd;
  public bool Menu;
  public void Start()
  {
    StartCoroutine("Starttrans");
    if (Menu == true)
    {
      PhotonNetwork.ConnectUsingSettings("v0.1");
    }
  }
  public void OnPressButtonQuit()
  {
    Application.Quit();
  }

  public void OnPressButtonOptions()
  {
    PhotonNetwork.Disconnect();
    StartCoroutine("Scenetrans1");
  }
  public void OnPressButtonMultiplayer()
  {
    PhotonNetwork.Disconnect();
    StartCoroutine("Scenetrans2");
  }
  public void OnPressButtonSolo()
  {
    // Random.Range with ints excludes the top value, so the number appended to the player name and
    // the room name runs from 0 to 9999998.
    PhotonNetwork.playerName = "Player" + Random.Range(0, 9999999);
    RoomOptions roomOptions = new RoomOptions() { IsVisible = true, MaxPlayers = 1 };
    PhotonNetwork.JoinOrCreateRoom("story" + Random.Range(0, 9999999), roomOptions, TypedLobby.Default);
  }

  void OnJoinedRoom()
  {
    // Only the instance with Menu set reacts to joining a room; it loads Hub through
    // PhotonNetwork.LoadLevel.
    if (Menu == true)
    {
      PhotonNetwork.LoadLevel("Hub");
    }
  }
  public void OnPressRetourMenu()
  {
    PhotonNetwork.Disconnect();
    StartCoroutine("Scenetrans3");
  }
  IEnumerator Scenetrans1()
  {
    Instantiate(transAnimEnd);
    // The scene loads 1.5 s after transAnimEnd is created.
    yield return new WaitForSeconds(1.5f);
    SceneManager.LoadScene("Menu-Option");
  }
  IEnumerator Scenetrans2()
  {
    Instantiate(transAnimEnd);
    yield return new WaitForSeconds(1.5f);
    SceneManager.LoadScene("Menu-Multiplayer");
  }
  IEnumerator Scenetrans3()
  {
    Instantiate(transAnimEnd);
    yield return new WaitForSeconds(1.5f);
    SceneManager.LoadScene("Menu");
  }
  IEnumerator Starttrans()
  {
    GameObject transi = Instantiate(transAnim);
    yield return new WaitForSeconds(1f);
    Destroy(transi);
  }
}
