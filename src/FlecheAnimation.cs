/*
 * Cycles a UI Image through the images sprites, one every 0.1 seconds, looping back to the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlecheAnimation : MonoBehaviour
{
	public Sprite[] images;

	int frame = 0;

	private Image image;

	// Use this for initialization
	void Start()
	{
		image = GetComponent<Image>();
		StartCoroutine("AnimatorMyselft");
	}

	// Update is called once per frame
	void Update()
	{
		// images needs at least one sprite or this index throws.
		image.sprite = images[frame];
	}

	IEnumerator AnimatorMyselft()
	{
		yield return new WaitForSeconds(0.1f);
		// With four sprites, frame runs 0, 1, 2, 3, 0, and so on.
		if (frame < images.Length - 1)
		{
			frame++;
		}
		else
		{
			frame = 0;
		}
		// The coroutine restarts itself by name, so the cycle continues until the object is
		// deactivated or destroyed.
		StartCoroutine("AnimatorMyselft");
	}
}
