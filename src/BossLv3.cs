/*
 * Runs a three-stage boss. Start stores the starting hp as MaxHp and launches the Phase1
 * coroutine. Update watches hp, which other scripts lower directly. At 75% of MaxHp it starts
 * Phase2, and at 50% it starts Phase3 plus a second Phase1 chain. Each phase coroutine ends by
 * starting itself again, so it repeats until the component is gone. Phase1 fires volleys through
 * the Shoot RPC, which each receiving client turns into a local MainProjectille, while Phase2 and
 * Phase3 spawn networked objects with PhotonNetwork.Instantiate. At hp 0 or below, the Destroy RPC
 * tears the boss down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossLv3 : MonoBehaviour
{
  /// <summary>
  /// hp is lowered from outside this class, for example by BulletScript subtracting
  /// projectile_damage. Whatever value it holds at Start becomes MaxHp, so changing it in the
  /// inspector also moves both phase thresholds.
  /// </summary>
  public int hp = 2000;
  int MaxHp;
  public GameObject MainProjectille;
  public GameObject SecondaryProjectille;
  public GameObject nounours;
  PhotonView view;
  GameObject hub;
  /// <summary>
  /// Each of these flags is set once its phase has started. Update checks hp every frame, so
  /// without them the phase would be started again on every following frame.
  /// </summary>
  bool Phase2is = false;
  bool Phase3is = false;

  void Start()
  {
    // With the default hp of 2000, Phase2 starts at hp <= 1500 and Phase3 at hp <= 1000. Both
    // products are computed as doubles.
    MaxHp = hp;
    view = GetComponent<PhotonView>();
    hub = GameObject.Find("HubManager");
    StartCoroutine("Phase1");
  }
  void Update()
  {
    // Both checks run in the same frame, so a single large hit that drops hp past both thresholds
    // starts Phase2 and Phase3 together.
    if (Phase2is == false && hp <= (MaxHp * 0.75))
    {
      Debug.Log("Phase2");
      Phase2is = true;
      StartCoroutine("Phase2");
    }
    if (Phase3is == false && hp <= (MaxHp * 0.5))
    {
      Debug.Log("Phase3");
      // This starts a second Phase1 chain next to the one that has been running since Start. From
      // half health on, two independent Phase1 loops pick their own patterns and fire on their own
      // timers.
      StartCoroutine("Phase1");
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
    // Random.Range with int arguments excludes the upper bound, so pattern is 0, 1 or 2 and
    // exactly one of the three blocks below runs.
    int pattern = Random.Range(0, 3);
    // Pattern 0 fires five volleys of four shots, 0.1 s apart, with z angles clustered near -90.
    // The angles grow more negative by one degree per volley for the first three volleys, and the
    // last two volleys repeat the third volley's angles.
    if (pattern == 0)
    {
      // transform.position is read for each shot, so volleys follow the boss while it moves.
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -100));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -80));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -110));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -70));
      yield return new WaitForSeconds(0.1f);
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -101));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -81));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -111));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -71));
      yield return new WaitForSeconds(0.1f);
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -102));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -82));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -112));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -72));
      yield return new WaitForSeconds(0.1f);
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -102));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -82));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -112));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -72));
      yield return new WaitForSeconds(0.1f);
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -102));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -82));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -112));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -72));
    }
    // Pattern 1 uses the same timing and step as pattern 0, but its second shot sits at -90 to -92
    // instead of -80 to -82.
    if (pattern == 1)
    {
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -100));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -90));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -110));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -70));
      yield return new WaitForSeconds(0.1f);
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -101));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -91));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -111));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -71));
      yield return new WaitForSeconds(0.1f);
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -102));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -92));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -112));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -72));
      yield return new WaitForSeconds(0.1f);
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -102));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -92));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -112));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -72));
      yield return new WaitForSeconds(0.1f);
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -102));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -92));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -112));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -72));
    }
    // Pattern 2 moves the first shot to -90 to -92 and keeps -80 to -82, so two shots sit close
    // together on one side of -90.
    if (pattern == 2)
    {
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -90));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -80));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -110));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -70));
      yield return new WaitForSeconds(0.1f);
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -91));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -81));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -111));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -71));
      yield return new WaitForSeconds(0.1f);
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -92));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -82));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -112));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -72));
      yield return new WaitForSeconds(0.1f);
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -92));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -82));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -112));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -72));
      yield return new WaitForSeconds(0.1f);
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -92));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -82));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -112));
      view.RPC("Shoot", PhotonTargets.All, transform.position, Quaternion.Euler(0, 0, -72));
    }
    // One cycle takes about 1 + 0.4 + 3 = 4.4 s. Starting a fresh Phase1 lets the current
    // coroutine end rather than loop inside itself.
    yield return new WaitForSeconds(3f);
    StartCoroutine("Phase1");
  }
  IEnumerator Phase2()
  {
    // Only this first spawned object has its ZombieScript enabled here. The other three keep
    // whatever state the prefab gives them.
    GameObject pro = PhotonNetwork.Instantiate(nounours.name, new Vector3(-235f, -37f, 0), Quaternion.identity, 0);
    pro.GetComponent<ZombieScript>().enabled = true;
    PhotonNetwork.Instantiate(nounours.name, new Vector3(215f, -37f, 0), Quaternion.identity, 0);
    PhotonNetwork.Instantiate(nounours.name, new Vector3(224f, -28f, 0), Quaternion.identity, 0);
    PhotonNetwork.Instantiate(nounours.name, new Vector3(224f, -47f, 0), Quaternion.identity, 0);
    // A new wave of four spawns every 15 s. Nothing here removes earlier waves, so the count keeps
    // growing while Phase2 runs.
    yield return new WaitForSeconds(15f);
    StartCoroutine("Phase2");
  }
  IEnumerator Phase3()
  {
    // Every object tagged Player at the moment of the call gets one SecondaryProjectille at its
    // current position, once every 5 s.
    foreach (GameObject who in GameObject.FindGameObjectsWithTag("Player"))
    {
      Transform target = who.transform;
      PhotonNetwork.Instantiate(SecondaryProjectille.name, target.position, Quaternion.identity, 0);
    }

    yield return new WaitForSeconds(5f);
    StartCoroutine("Phase3");
  }

  [PunRPC]
  void Destroy()
  {
    // Only the owner of the view calls PhotonNetwork.Destroy, which removes the networked object
    // on every client, so the other receivers skip this step.
    if (view.isMine)
    {
      // Destroys for all, used for monsters, projectiles, etc. Not players though!
      PhotonNetwork.Destroy(view);
    }
    // Destroy(this) removes this BossLv3 component, not the GameObject, on each client that
    // receives the RPC. Its Update and phase coroutines stop with it.
    Destroy(this);
  }
  [PunRPC]
  void Shoot(Vector3 pos, Quaternion qua)
  {
    // Plain Instantiate makes a local, unsynced projectile on each receiving client, using the
    // position and rotation sent by the caller.
    Instantiate(MainProjectille, pos, qua);
    return;
  }
}
