using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//Sert a detruire des particules
public class Destroy : MonoBehaviour
{

	/// <summary>
	/// Lifetime in seconds before the whole GameObject is destroyed.
	/// </summary>
	public float destroytime = 1f;

	void Start()
	{
		StartCoroutine("destroy");
	}


	// Update is called once per frame
	void Update()
	{

	}


	IEnumerator destroy()
	{
		yield return new WaitForSeconds(destroytime);
		Destroy(gameObject);
	}
}
