/*
 * Extension methods that move a dictionary value from one key to another, overwriting any value
 * already stored under the new key.
 */
using System.Collections;
using System.Collections.Generic;

public static class DictionaryEx {

    public static void RenameKey<TKey, TValue>(
    this IDictionary<TKey, TValue> dic, TKey fromKey, TKey toKey) {
        // The indexer throws when fromKey is absent, before anything is removed.
        TValue value = dic[fromKey];
        dic.Remove(fromKey);
        dic[toKey] = value;
    }

    public static bool ChangeKey<TKey, TValue>(this IDictionary<TKey, TValue> dict,
                                          TKey oldKey, TKey newKey) {
        TValue value;
        // Returns false and leaves the dictionary unchanged when oldKey is missing.
        if (!dict.TryGetValue(oldKey, out value))
            return false;

        dict.Remove(oldKey);
        dict[newKey] = value;  
        return true;
    }
}
