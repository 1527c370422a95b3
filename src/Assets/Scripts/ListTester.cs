/*
 * Holds inspector-edited arrays and one integer, with no behavior.
 */
using UnityEngine;

public class ListTester : MonoBehaviour {

    public int[] integers;
    public Vector3[] vectors;
    public Transform[] objects;
    public int notAList;
}
