/*
 * Serializable min and max pairs that draw values with UnityEngine.Random.Range. IntRange passes
 * max + 1 because the int overload excludes its upper end, so (1, 3) yields 1, 2 or 3.
 */
using System;

[Serializable]
public struct FloatRange
{
    public float min, max;

    public FloatRange(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    public float RandomInRange
    {
        get { return UnityEngine.Random.Range(min, max); }
    }
}

[Serializable]
public struct IntRange
{
    public int min, max;

    public IntRange(int min, int max)
    {
        this.min = min;
        this.max = max;
    }

    // Both ends included.
    public int RandomInRange
    {
        get { return UnityEngine.Random.Range(min, max + 1); }
    }
}
