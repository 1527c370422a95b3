/*
 * On start, copies saturation and the three channel curves from a ColourCorrectionSetup onto the
 * ColorCorrectionCurves effect on this object.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class GetRGBFromPlayer : MonoBehaviour {

    void Start () {
        ColorCorrectionCurves ccc = GetComponent<ColorCorrectionCurves>();
        ColourCorrectionSetup[] allSetups = FindObjectsOfType<ColourCorrectionSetup>();

        ColourCorrectionSetup setup = allSetups[0];

        for(int i = 0; i < allSetups.Length; i++){
            // The last setup whose parent's name contains "1" wins; without one, the first found
            // is used.
            if (allSetups[i].transform.parent && allSetups[i].transform.parent.name.Contains("1"))
                setup = allSetups[i];
        }

        ccc.redChannel = setup.redChannel;
        ccc.greenChannel = setup.greenChannel;
        ccc.blueChannel = setup.blueChannel;
        ccc.saturation = setup.saturation;
	}
}
