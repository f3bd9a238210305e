/*
 * Two-level dictionary: the outer key picks an inner dictionary keyed by the second key.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public MultiKeyDictionary() { }

    /// <summary>
    /// Reading a missing key adds an empty inner dictionary, so lookups grow the outer dictionary.
    /// </summary>
    public Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!this.ContainsKey(key))
                this.Add(key, new Dictionary<T2, T3>());

            Dictionary<T2, T3> returnValue;
            this.TryGetValue(key, out returnValue);
            return returnValue;
        }
    }

    /// <summary>
    /// Checks both keys without adding anything.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> returnValue;
        this.TryGetValue(key1, out returnValue);
        if (returnValue == null)
            return false;
        else
            return returnValue.ContainsKey(key2);
    }
}
