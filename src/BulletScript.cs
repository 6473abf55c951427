/*
 * Moves a projectile along its own right axis and ends it after projectile_range /
 * projectille_speed seconds. enemyshoot splits it into two kinds of shot. Enemy shots have no
 * PhotonView; they cost a player 20 health and are destroyed locally. Player shots are networked;
 * they subtract projectile_damage from tagged enemies, send HealPvp when they hit another player,
 * and are removed on all clients through the Destroy RPC.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletScript : MonoBehaviour
{
  public int projectile_damage = 10;
  public float projectile_range = 400f;
  public float projectille_speed = 1f;
  public int ammo = 10;
  PhotonView view;
  /// <summary>
  /// lanceur is compared by view with any Player that is hit, so a shot never affects a player
  /// whose view matches lanceur's.
  /// </summary>
  public PlayerScript lanceur;
  public bool projectile_piercing;
  public int accuracy;
  public float reload_time;
  public bool enemyshoot;
  public GameObject particle;


  void Awake()
  {
    // Enemy shots never fetch a view. Every path they take avoids view and ends with
    // Destroy(gameObject) instead.
    if (enemyshoot == false)
    {
      view = GetComponent<PhotonView>();
    }
  }
  private void FixedUpdate()
  {
    // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the shot moves
    // projectille_speed units per second.
    transform.position += transform.right * Time.deltaTime * projectille_speed;
    // A Range coroutine starts on every physics step. The first one finishes projectile_range /
    // projectille_speed seconds later, after the shot has covered about projectile_range units;
    // with the defaults that is 400 / 1 = 400 s. Destroying the object stops the remaining
    // coroutines.
    StartCoroutine("Range");
  }

  void OnTriggerEnter2D(Collider2D other)
  {
    if (enemyshoot == true)
    {
      if (other.tag == "Player")
      {
        PlayerScript en = other.gameObject.GetComponent<PlayerScript>();
        // Enemy hits subtract a fixed 20, not projectile_damage, and change the local PlayerScript
        // directly before redrawing its life bar.
        en.Actual_health -= 20f;
        en.Life_bar(en.Max_health, en.Actual_health);
        Vector3 pos = transform.position;
        Quaternion qua = transform.rotation;
        Destroy(gameObject);
        PhotonNetwork.Instantiate(particle.name, pos, qua, 0);
      }
    }
    else
    {
      if (other.tag == "Player")
      {
        PlayerScript en = other.gameObject.GetComponent<PlayerScript>();
        // When the views differ, the hit player's view receives HealPvp on all clients, with that
        // player's owner nickname as the argument. The shot is then removed everywhere.
        if (lanceur.view != en.view)
        {
          other.GetComponent<PlayerScript>().view.RPC("HealPvp", PhotonTargets.All, other.gameObject.GetPhotonView().owner.NickName);
          Debug.Log(en.Actual_health);
          other.GetComponent<PlayerScript>().Life_bar(en.Max_health, en.Actual_health);
          Vector3 pos = transform.position;
          Quaternion qua = transform.rotation;
          PhotonNetwork.Instantiate(particle.name, pos, qua, 0);
          view.RPC("Destroy", PhotonTargets.All);
        }
      }
      // Each enemy tag maps to its own script and health field. The checks are separate ifs, but a
      // collider carries only one tag, so at most one branch applies.
      if (other.tag == "Zombie")
      {
        other.gameObject.GetComponent<ZombieScript>().health -= projectile_damage;
        // A piercing shot subtracts damage and keeps flying, so it can hit several targets. A
        // normal shot is removed on its first hit.
        if (projectile_piercing == false)
        {
          Vector3 pos = transform.position;
          Quaternion qua = transform.rotation;
          // The isMine check means only the owning client spawns the networked particle for this
          // hit.
          if (view.isMine) { PhotonNetwork.Instantiate(particle.name, pos, qua, 0); }
          view.RPC("Destroy", PhotonTargets.All);
        }
      }
      if (other.tag == "Squid")
      {
        other.gameObject.GetComponent<SquidIA>().health -= projectile_damage;
        if (projectile_piercing == false)
        {
          Vector3 pos = transform.position;
          Quaternion qua = transform.rotation;
          if (view.isMine) { PhotonNetwork.Instantiate(particle.name, pos, qua, 0); }
          view.RPC("Destroy", PhotonTargets.All);
        }
      }
      if (other.tag == "BossLv1")
      {
        other.gameObject.GetComponent<Boss>().health -= projectile_damage;
        if (projectile_piercing == false)
        {
          Vector3 pos = transform.position;
          Quaternion qua = transform.rotation;
          if (view.isMine) { PhotonNetwork.Instantiate(particle.name, pos, qua, 0); }
          view.RPC("Destroy", PhotonTargets.All);
        }
      }
      if (other.tag == "BossLv3")
      {
        other.gameObject.GetComponent<BossLv3>().hp -= projectile_damage;
        if (projectile_piercing == false)
        {
          Vector3 pos = transform.position;
          Quaternion qua = transform.rotation;
          if (view.isMine) { PhotonNetwork.Instantiate(particle.name, pos, qua, 0); }
          view.RPC("Destroy", PhotonTargets.All);
        }
      }
      if (other.tag == "BossLv2")
      {
        other.gameObject.GetComponent<Bosslv2>().hp -= projectile_damage;
        if (projectile_piercing == false)
        {
          Vector3 pos = transform.position;
          Quaternion qua = transform.rotation;
          if (view.isMine) { PhotonNetwork.Instantiate(particle.name, pos, qua, 0); }
          view.RPC("Destroy", PhotonTargets.All);
        }
      }
    }
  }
  public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
  {
    // Only networked player shots sync flipY: the writing side sends it, and the other side
    // applies the received value.
    if (enemyshoot == false)
    {
      if (stream.isWriting)
      {
        // Send
        stream.SendNext(GetComponent<SpriteRenderer>().flipY);
      }
      else
      {
        // Receive
        GetComponent<SpriteRenderer>().flipY = (bool)stream.ReceiveNext();
      }
    }
  }

  IEnumerator Range()
  {
    yield return new WaitForSeconds(projectile_range / projectille_speed);
    if (enemyshoot == true)
    {
      Destroy(gameObject);
    }
    else
    {
      // Player shots expire through the RPC so the owner can remove the networked object as well.
      view.RPC("Destroy", PhotonTargets.All);
    }
  }

  [PunRPC]
  void Destroy()
  {
    if (view.isMine)
    {
      // Destroys for all, used for monsters, projectiles, etc. Not players though!
      PhotonNetwork.Destroy(view);
    }
    // Each receiver removes its local GameObject, whether or not it owns the view.
    Destroy(gameObject);
  }

  [PunRPC]
  public void UpdateHealth()
  {
    // Redraws the life bar of every Player-tagged object on the receiving client, using that
    // object's current Max_health and Actual_health.
    foreach (GameObject who in GameObject.FindGameObjectsWithTag("Player"))
    {
      PlayerScript player = who.GetComponent<PlayerScript>();
      player.Life_bar(player.Max_health, player.Actual_health);
    }
  }
}
