using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class GetRGBFromPlayer : MonoBehaviour {

    void Start () {
        ColorCorrectionCurves ccc = GetComponent<ColorCorrectionCurves>();
        ColourCorrectionSetup[] allSetups = FindObjectsOfType<ColourCorrectionSetup>();

        ColourCorrectionSetup players = allSetups[0];

        for(int i = 0; i < allSetups.Length; i++){
            if (allSetups[i].transform.parent && allSetups[i].transform.parent.name.Contains("1"))
                players = allSetups[i];
        }

        ccc.redChannel = players.redChannel;
        ccc.greenChannel = players.greenChannel;
        ccc.blueChannel = players.blueChannel;
        ccc.saturation = players.saturation;
	}
}
