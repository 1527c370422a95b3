/*
 * A behaviour whose Start method runs no code.
 */
using UnityEngine;

public class iOSImageEffectsHandler : MonoBehaviour
{
    void Start()
    {
    }
}
