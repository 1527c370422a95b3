/*
 * Sets the child Skybox material to the entry whose environment name matches the current
 * character's environment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SetupSkybox : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        // This needs MainController.instance. If several entries match, the last one wins; if none
        // match, the material stays unchanged.
        for(int i = 0; i < skyboxes.Count; i++)
            if(skyboxes[i].environmentName == MainController.instance.currentCharacter.Environment)
            {
                GetComponentInChildren<Skybox>().material = skyboxes[i].skyboxMaterial;
            }

    }

    [Serializable]
    public struct NamedMaterials
    {
        public string environmentName;
        public Material skyboxMaterial;
    }

    public List<NamedMaterials> skyboxes;
}
