/*
 * Gives the attached sprite a random HSV color once, when it starts.
 */
using UnityEngine;

public class ChangeColorDragiAndNounours : MonoBehaviour
{
    void Start()
    {
        GetComponent<SpriteRenderer>().color = Random.ColorHSV();
    }
}
