/*
 * Dictionary helpers: a float lookup that falls back to a default (0 unless given), and an
 * add-or-overwrite that never throws on an existing key.
 */
using System.Collections.Generic;

namespace EnhancedPotions.Utils;

public static class DictionaryExtensions
{
    public static float GetValueOrDefault<T>(
        this IDictionary<T, float> dictionary, T key, float defaultValue = 0F)
    {
        return !dictionary.ContainsKey(key) ? defaultValue : dictionary[key];
    }
    
    public static void AddOrUpdate<T, TW>(this IDictionary<T, TW> original, T key, TW value)
    {
        if (!original.ContainsKey(key))
        {
            original.Add(key, value);
        }
        else
        {
            original[key] = value;
        }
    }
}
