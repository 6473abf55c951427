/*
 * Five seconds after the scene starts, the master client alone pauses Photon's message queue and
 * loads the "Hub" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Empty5Sec : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(WaitThenRestart());
	}

	// Update is called once per frame
	void Update()
	{

	}

	IEnumerator WaitThenRestart()
	{
		yield return new WaitForSeconds(5);
		RestartGame();

	}

	public void RestartGame()
	{
		if (PhotonNetwork.isMasterClient)
			StartCoroutine(ReloadSceneCor());
	}

	IEnumerator ReloadSceneCor()
    {
		yield return null;
		// Stopping the queue keeps incoming network messages from being handled while the scene
		// changes.
		PhotonNetwork.isMessageQueueRunning = false;
		PhotonNetwork.LoadLevel("Hub");
	}

}
