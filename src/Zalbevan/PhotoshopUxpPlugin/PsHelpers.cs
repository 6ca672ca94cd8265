/*
 * Provides an extension that tests two dictionaries for equal contents, with an overload that uses
 * the default value comparer.
 */
namespace Zalbevan.PhotoshopUxpPlugin;

using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

public static class PsHelpers
{

    /// <summary>
    /// Passes null so the full overload falls back to the default comparer for the value type.
    /// </summary>
    public static Boolean DictionaryEqual<TKey, TValue>(
        this IDictionary<TKey, TValue> first,
        IDictionary<TKey, TValue> second)
        => first.DictionaryEqual(second, null);

    /// <summary>
    /// Compares if Dictionary are equal 
    /// example: <code>first.DictionaryEqual(second)</code>
    /// </summary>
    public static Boolean DictionaryEqual<TKey, TValue>(
        this IDictionary<TKey, TValue> first,
        IDictionary<TKey, TValue> second,
        IEqualityComparer<TValue> valueComparer)
    {
        if (first == second) return true;
        if ((first == null) || (second == null)) return false;
        // With counts equal, finding every key of first in second leaves no room for extra keys in
        // second; for example, {a:1,b:2} and {b:2,a:1} compare equal.
        if (first.Count != second.Count) return false;

        valueComparer ??= EqualityComparer<TValue>.Default;

        foreach (var kvp in first)
        {
            if (!second.TryGetValue(kvp.Key, out var value))
                return false;
            if (!valueComparer.Equals(kvp.Value, value))
                return false;
        }

        return true;
    }
}
