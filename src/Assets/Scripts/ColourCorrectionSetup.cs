/*
 * Holds a saturation and red, green and blue curves, defaulting to identity, which
 * GetRGBFromPlayer copies into a colour correction effect.
 */
using UnityEngine;

public class ColourCorrectionSetup : MonoBehaviour {
	public float saturation = 0.6f;
	public AnimationCurve redChannel = new AnimationCurve (new Keyframe (0, 0), new Keyframe (1, 1));
	public AnimationCurve greenChannel = new AnimationCurve (new Keyframe (0, 0), new Keyframe (1, 1));
	public AnimationCurve blueChannel = new AnimationCurve (new Keyframe (0, 0), new Keyframe (1, 1));
}
