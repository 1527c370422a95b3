/*
 * Tints this trail's material to the owning Player's original colour and fades it to another
 * player colour on a colour event. It also fades back to its own colour when an Expander of its
 * colour, or a rainbow one, is collected. OnDisable removes both listeners and sets the material
 * straight back to the original colour.
 */
using System.Collections;
using System.Collections.Generic;
using Floaties;
using Floaties.Events;
using UnityEngine;

public class PlaneTrail : MonoBehaviour {

	public PlayerColour myColour;

	/// <summary>
	/// Renderer.material returns this renderer's own material instance, so tinting affects only
	/// this trail.
	/// </summary>
	private Material mat;

	public Color colourBlue = Color.blue;
	public Color colourGreen = Color.green;
	public Color colourRed = Color.red;
	public Color colourYellow = Color.yellow;

	void OnEnable()
	{
		EventManager.instance.AddListener<ColorizeEvent>(OnColourChange);

		EventManager.instance.AddListener<CollectedItemEvent>(OnItemCollected);
	}
	
	void OnDisable()
	{
		EventManager.instance.RemoveListener<ColorizeEvent>(OnColourChange);

		EventManager.instance.RemoveListener<CollectedItemEvent>(OnItemCollected);

		// mat is still null if the object is disabled before Start has run.
		if (mat != null)
		{
			switch (myColour)
			{
				case PlayerColour.Blue:
					mat.color = colourBlue;
					break;

				case PlayerColour.Green:
					mat.color = colourGreen;
					break;

				case PlayerColour.Red:
					mat.color = colourRed;
					break;

				case PlayerColour.Yellow:
					mat.color = colourYellow;
					break;
			}
		}
	}

	void Start()
	{
		// The original colour is read from the parent Player once; later colour events change the
		// tint but not myColour.
		myColour = GetComponentInParent<Player>().originalColour;

		mat = GetComponent<TrailRenderer>().material;
		switch (myColour)
		{
			case PlayerColour.Blue:
				mat.color = colourBlue;
				break;

			case PlayerColour.Green:
				mat.color = colourGreen;
				break;

			case PlayerColour.Red:
				mat.color = colourRed;
				break;

			case PlayerColour.Yellow:
				mat.color = colourYellow;
				break;
		}
	}

	void OnColourChange(ColorizeEvent e)
	{
		// Any ColorizeEvent recolours this trail, whatever its own colour is.
		switch (e.colour)
		{
			case PlayerColour.Blue:
				StartCoroutine(Colorize(colourBlue));
				break;

			case PlayerColour.Green:
				StartCoroutine(Colorize(colourGreen));
				break;

			case PlayerColour.Red:
				StartCoroutine(Colorize(colourRed));
				break;

			case PlayerColour.Yellow:
				StartCoroutine(Colorize(colourYellow));
				break;
		}
	}

	void OnItemCollected(CollectedItemEvent e)
	{
		// Only Expander pickups count, and both the matching-colour and rainbow cases fade to this
		// trail's own colour.
		if (e.collectedItem == ItemType.Expander)
		{
			if (e.collectedColour == ItemColour.Blue && myColour == PlayerColour.Blue)
			{
				StartCoroutine(Colorize(colourBlue));
			}
			else if (e.collectedColour == ItemColour.Green && myColour == PlayerColour.Green)
			{
				StartCoroutine(Colorize(colourGreen));
			}
			else if (e.collectedColour == ItemColour.Red && myColour == PlayerColour.Red)
			{
				StartCoroutine(Colorize(colourRed));
			}
			else if (e.collectedColour == ItemColour.Yellow && myColour == PlayerColour.Yellow)
			{
				StartCoroutine(Colorize(colourYellow));
			}
			else if (e.collectedColour == ItemColour.Rainbow)
			{
				if (myColour == PlayerColour.Blue)
				{
					StartCoroutine(Colorize(colourBlue));
				}
				else if (myColour == PlayerColour.Green)
				{
					StartCoroutine(Colorize(colourGreen));
				}
				else if (myColour == PlayerColour.Red)
				{
					StartCoroutine(Colorize(colourRed));
				}
				else if (myColour == PlayerColour.Yellow)
				{
					StartCoroutine(Colorize(colourYellow));
				}
			}
		}
	}

	IEnumerator Colorize(Color newColour)
	{
		// Nothing happens if the material already has the requested colour.
		if (mat.color != newColour)
		{
			float t = 0f;
			Color c = mat.color;
			// t reaches 1.2 at half of deltaTime per frame, about 2.4 seconds in all; Color.Lerp
			// clamps t, so the fade finishes after about 2 seconds and holds the target for the
			// rest.
			while (t < 1.2f)
			{
				mat.color = Color.Lerp(c, newColour, t);
				t += Time.deltaTime / 2f;
				yield return null;
			}
		}
	}
}
