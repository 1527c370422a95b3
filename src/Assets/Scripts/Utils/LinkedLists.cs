using System;
using System.Collections.Generic;

// A serializable dictionary: keys in indexer, values at the same positions in values.
[Serializable]
public class LinkedLists<TKey, TValue>
{
    public List<TKey> indexer = new List<TKey>();
    public List<TValue> values = new List<TValue>();

    public TValue this[TKey key]
    {
        get { return values[indexer.IndexOf(key)]; }
    }
}
