using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trail segment whose collider turns on after 0.4 s, so the cycle that just dropped it does not
/// collide with it at once.
/// </summary>
public class Wall : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("collider");

    }
    IEnumerator collider()
    {

        yield return new WaitForSeconds(0.4f);
        GetComponent<BoxCollider2D>().enabled = true;
    }

}
