/*
 * Two seconds after it starts, a networked explosion asks every client to drop this script, and
 * the owning client destroys the object for the room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;


public class ExplosionScript : MonoBehaviour
{
	private PhotonView view;

	void Start()
	{
		view = GetComponent<PhotonView>();
		StartCoroutine(Destruction());
	}

	// Update is called once per frame
	void Update()
	{

	}

	IEnumerator Destruction()
	{
		yield return new WaitForSeconds(2);
		view.RPC("DestroyParticle", PhotonTargets.All, null);

	}

	[PunRPC]
	void DestroyParticle()
	{
		if (view.isMine)
		{
			PhotonNetwork.Destroy(view);
		}
		Destroy(this);
	}

}
