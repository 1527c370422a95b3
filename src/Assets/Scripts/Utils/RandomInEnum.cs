using System;

public static class RandomInEnum
{
    // A random member among the first max ones.
    public static T Value<T>(int max) where T : struct
    {
        return Value<T>(0, max);
    }

    // A random member by position, from min (included) to max (excluded).
    public static T Value<T>(int min, int max) where T : struct
    {
        return (T)Enum.ToObject(typeof(T), UnityEngine.Random.Range(min, max));
    }
}
