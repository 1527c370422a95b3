/*
 * Set writes one divided by the child mesh's z size into _Scale on each shared material; a depth
 * of 4 gives 0.25.
 */
using UnityEngine;

public class SetScale : MonoBehaviour
{
	internal void Set()
	{
		Mesh mesh = GetComponentInChildren<MeshFilter>().sharedMesh;
		MeshRenderer renderer = GetComponentInChildren<MeshRenderer>();
		Material[] materials = renderer.sharedMaterials;
		
		for(int i = 0; i < materials.Length; ++i)
		{
			
			materials[i].SetFloat("_Scale", 1f / mesh.bounds.size.z);
		}
		renderer.sharedMaterials = materials;
	}
}
