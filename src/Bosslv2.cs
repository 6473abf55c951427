/*
 * Runs a boss with the same hp-driven phase switch as BossLv3: Phase1 starts in Start, Phase2 at
 * 75% and Phase3 at 50% of the starting hp. Phase1 fires eight-shot rings of MainProjectille
 * through the Shoot RPC. Phase2 places four lasers once and sets their angle over RPC. Phase3
 * spawns a networked Projectille every 5 s. At hp 0 or below, the Destroy RPC removes the
 * networked object and this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bosslv2 : MonoBehaviour
{
  public int hp = 2000;
  int MaxHp;
  public GameObject MainProjectille;
  PhotonView view;
  GameObject hub;
  public GameObject Projectille;
  public GameObject laser;
  bool Phase2is = false;
  bool Phase3is = false;

  void Start()
  {
    MaxHp = hp;
    view = GetComponent<PhotonView>();
    hub = GameObject.Find("HubManager");
    StartCoroutine("Phase1");
  }
  void Update()
  {
    if (Phase2is == false && hp <= (MaxHp * 0.75))
    {
      Debug.Log("Phase2");
      Phase2is = true;
      StartCoroutine("Phase2");
    }
    if (Phase3is == false && hp <= (MaxHp * 0.5))
    {
      Debug.Log("Phase3");
      Phase3is = true;
      StartCoroutine("Phase3");
    }
    if (hp <= 0)
    {
      view.RPC("Destroy", PhotonTargets.All);
    }
  }
  IEnumerator Phase1()
  {
    yield return new WaitForSeconds(1f);
    // pos is read once per cycle, so all six volleys of a cycle start from where the boss stood
    // after the first 1 s wait, even if it moves.
    Vector3 pos = transform.position;
    // i takes the values 0, 45, …, 315, giving eight shots spaced 45 degrees apart in a full ring.
    for (int i = 0; i < 360;) // cercle
    {
      view.RPC("Shoot", PhotonTargets.All, pos, Quaternion.Euler(0, 0, i));
      i += 45;
    }
    yield return new WaitForSeconds(0.5f);
    // i takes the values -25, 20, 65, …, 290, giving the same eight-shot ring turned by 25
    // degrees.
    for (int i = -25; i < 335;) // cercle + 25
    {
      view.RPC("Shoot", PhotonTargets.All, pos, Quaternion.Euler(0, 0, i));
      i += 45;
    }
    yield return new WaitForSeconds(0.5f);
    // This volley's eight angles are hand-picked and not evenly spaced.
    view.RPC("Shoot", PhotonTargets.All, pos, Quaternion.Euler(0, 0, 40));
    view.RPC("Shoot", PhotonTargets.All, pos, Quaternion.Euler(0, 0, 130));
    view.RPC("Shoot", PhotonTargets.All, pos, Quaternion.Euler(0, 0, 85));
    view.RPC("Shoot", PhotonTargets.All, pos, Quaternion.Euler(0, 0, 175));
    view.RPC("Shoot", PhotonTargets.All, pos, Quaternion.Euler(0, 0, 220));
    view.RPC("Shoot", PhotonTargets.All, pos, Quaternion.Euler(0, 0, -90));
    view.RPC("Shoot", PhotonTargets.All, pos, Quaternion.Euler(0, 0, -40));
    view.RPC("Shoot", PhotonTargets.All, pos, Quaternion.Euler(0, 0, -135));
    yield return new WaitForSeconds(0.5f);
    for (int i = -25; i < 335;) // cercle + 25
    {
      view.RPC("Shoot", PhotonTargets.All, pos, Quaternion.Euler(0, 0, i));
      i += 45;
    }
    yield return new WaitForSeconds(0.5f);
    for (int i = 0; i < 360;) // cercle
    {
      view.RPC("Shoot", PhotonTargets.All, pos, Quaternion.Euler(0, 0, i));
      i += 45;
    }
    yield return new WaitForSeconds(0.5f);
    for (int i = -25; i < 335;) // cercle + 25
    {
      view.RPC("Shoot", PhotonTargets.All, pos, Quaternion.Euler(0, 0, i));
      i += 45;
    }
    // The six volleys are 0.5 s apart; together with the 1 s start wait and this 2 s pause, one
    // cycle lasts 1 + 2.5 + 2 = 5.5 s.
    yield return new WaitForSeconds(2f);
    StartCoroutine("Phase1");
  }
  IEnumerator Phase2()
  {
    // Phase2 runs only once: it places four lasers at fixed points with z rotations -90, 0, 90 and
    // -180, and it never restarts itself.
    GameObject pro = PhotonNetwork.Instantiate(laser.name, new Vector3(380f, 233f, 0), Quaternion.Euler(0, 0, -90), 0);
    // The short wait sends SetZ at least one frame after the laser is created. Each SetZ call
    // passes the same angle the laser was spawned with.
    yield return new WaitForSeconds(0.01f);
    pro.GetComponent<LaserSaMere>().view.RPC("SetZ", PhotonTargets.All, -90);
    GameObject pro1 = PhotonNetwork.Instantiate(laser.name, new Vector3(386f, 237f, 0), Quaternion.Euler(0, 0, 0), 0);
    yield return new WaitForSeconds(0.01f);
    pro1.GetComponent<LaserSaMere>().view.RPC("SetZ", PhotonTargets.All, 0);
    GameObject pro2 = PhotonNetwork.Instantiate(laser.name, new Vector3(381f, 241f, 0), Quaternion.Euler(0, 0, 90), 0);
    yield return new WaitForSeconds(0.01f);
    pro2.GetComponent<LaserSaMere>().view.RPC("SetZ", PhotonTargets.All, 90);
    GameObject pro3 = PhotonNetwork.Instantiate(laser.name, new Vector3(376f, 237f, 0), Quaternion.Euler(0, 0, -180), 0);
    yield return new WaitForSeconds(0.01f);
    pro3.GetComponent<LaserSaMere>().view.RPC("SetZ", PhotonTargets.All, -180);
    yield return new WaitForSeconds(1f);
  }
  IEnumerator Phase3()
  {
    // Projectille is spawned as a networked object at the boss's current position, once every 5 s.
    PhotonNetwork.Instantiate(Projectille.name, transform.position, Quaternion.identity, 0);
    yield return new WaitForSeconds(5f);

    StartCoroutine("Phase3");
  }

  [PunRPC]
  void Destroy()
  {
    if (view.isMine)
    {
      // Destroys for all, used for monsters, projectiles, etc. Not players though!
      PhotonNetwork.Destroy(view);
    }
    Destroy(this);
  }
  [PunRPC]
  void Shoot(Vector3 pos, Quaternion qua)
  {
    Instantiate(MainProjectille, pos, qua);
    return;
  }
}
