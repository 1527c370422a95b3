/*
 * Recolours a set of renderers. Set swaps one chosen material slot per renderer and gives a second
 * group the matching dark material. ChangeAllToMaterial temporarily paints every slot of both
 * groups with one material, and ChangeAllBack restores the saved arrays. Between those two calls
 * the block flag makes Set do nothing, so the saved materials stay the ones put back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeMyMaterial : MonoBehaviour
{
    /// <summary>
    /// myRenderer and MaterialIndex are parallel arrays, as are myRendererDark and
    /// MaterialIndexDark; entry i of the index array names the slot to replace in renderer i.
    /// </summary>
    public Renderer[] myRenderer;
    public int[] MaterialIndex;
    public Renderer[] myRendererDark;
    public int[] MaterialIndexDark;
    public Material darkBlue;
    public Material darkGreen;
    public Material darkRed;
    public Material darkYellow;

    bool block;
    List<Material[]> backupMaterials;
    List<Material[]> backupMaterialsDark;

    public void Set(Material newMaterial)
    {
        if (!block)
        {
            for (int i = 0; i < myRenderer.Length; i++)
            {
                // sharedMaterials returns a copy, so the array is edited and then assigned back;
                // editing it alone would not change the renderer.
                var smats = myRenderer[i].sharedMaterials;
                smats[MaterialIndex[i]] = newMaterial;
                myRenderer[i].sharedMaterials = smats;
            }

            if (myRendererDark.Length > 0)
            {
                // Picks the dark material by a substring of the new material's name, testing Blue,
                // Green, Red and Yellow in that order. A name like MatGreen gets darkGreen, and a
                // name containing none of these leaves the dark renderers unchanged.
                if (newMaterial.name.Contains("Blue"))
                {
                    for (int i = 0; i < myRendererDark.Length; i++)
                    {
                        var smats = myRendererDark[i].sharedMaterials;
                        smats[MaterialIndexDark[i]] = darkBlue;
                        myRendererDark[i].sharedMaterials = smats;
                    }
                }
                else if (newMaterial.name.Contains("Green"))
                {
                    for (int i = 0; i < myRendererDark.Length; i++)
                    {
                        var smats = myRendererDark[i].sharedMaterials;
                        smats[MaterialIndexDark[i]] = darkGreen;
                        myRendererDark[i].sharedMaterials = smats;
                    }
                }
                else if (newMaterial.name.Contains("Red"))
                {
                    for (int i = 0; i < myRendererDark.Length; i++)
                    {
                        var smats = myRendererDark[i].sharedMaterials;
                        smats[MaterialIndexDark[i]] = darkRed;
                        myRendererDark[i].sharedMaterials = smats;
                    }
                }
                else if (newMaterial.name.Contains("Yellow"))
                {
                    for (int i = 0; i < myRendererDark.Length; i++)
                    {
                        var smats = myRendererDark[i].sharedMaterials;
                        smats[MaterialIndexDark[i]] = darkYellow;
                        myRendererDark[i].sharedMaterials = smats;
                    }
                }
            }
        }
    }

    public void ChangeAllToMaterial(Material newMaterial)
    {
        block = true;

        // Copy old materials
        backupMaterials = new List<Material[]>();
        for (int i = 0; i < myRenderer.Length; i++)
        {
            // Keeps the current array as the backup; the second read below yields a separate copy,
            // so overwriting that copy leaves the backup intact.
            backupMaterials.Add(myRenderer[i].sharedMaterials);

            // Exchange shareMaterial with new material
            var smats = myRenderer[i].sharedMaterials;

            for (int k = 0; k < smats.Length; k++)
            {
                smats[k] = newMaterial;
            }

            myRenderer[i].sharedMaterials = smats;
        }

        if (myRendererDark.Length > 0)
        {
            backupMaterialsDark = new List<Material[]>();
            for (int i = 0; i < myRendererDark.Length; i++)
            {
                backupMaterialsDark.Add(myRendererDark[i].sharedMaterials);

                // Exchange shareMaterial with new material
                var smats = myRendererDark[i].sharedMaterials;

                for (int k = 0; k < smats.Length; k++)
                {
                    smats[k] = newMaterial;
                }

                myRendererDark[i].sharedMaterials = smats;
            }
        }
    }

    /// <summary>
    /// Must follow ChangeAllToMaterial, which fills both backup lists. The dark loop is skipped for
    /// an empty dark group, matching that list being created only when the group is non-empty.
    /// </summary>
    public void ChangeAllBack()
    {
        for (int i = 0; i < myRenderer.Length; i++)
        {
            myRenderer[i].sharedMaterials = backupMaterials[i];
        }

        for (int i = 0; i < myRendererDark.Length; i++)
        {
            myRendererDark[i].sharedMaterials = backupMaterialsDark[i];
        }

        block = false;
    }
}
