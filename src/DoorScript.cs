/*
 * A networked door that opens for a player holding a key. When such a player collides with it,
 * every client removes the door and a synchroKey RPC goes out through each player's view.
 * Colliders without a PlayerScript give a null player and are ignored.
 */
using UnityEngine;
using Photon;

public class DoorScript : MonoBehaviour
{
	private PhotonView view;
	public Sprite Transparent;
	private Animator anim;


	// Use this for initialization
	void Start()
	{
		view = GetComponent<PhotonView>();
		anim = GetComponent<Animator>();

	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnCollisionEnter2D(Collision2D other)
	{
		PlayerScript player = other.collider.GetComponent<PlayerScript>();
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

		if (player != null && player.key == true)
		{
			view.RPC("Destroy", PhotonTargets.All, null);

			foreach (GameObject g in players)
			{
				// With N players this sends N synchroKey calls, one on each player object, to all
				// clients.
				g.GetComponent<PlayerScript>().view.RPC("synchroKey", PhotonTargets.All, null);
			}
		}

	}




	[PunRPC]
	void Destroy()
	{
		// Only the view owner may destroy the networked door; other clients just drop this script.
		if (view.isMine)
		{
			PhotonNetwork.Destroy(view);
		}
		Destroy(this);
	}
}
