/*
 * Split results drop empty entries but keep whitespace: "a,,b" gives ["a","b"], "a, b" gives
 * ["a"," b"], and a null input gives null.
 */
using System;

namespace EnhancedPotions.Utils;

public static class StringExtensions
{
    /// <summary>
    /// Compares with the invariant culture, ignoring case; a null receiver throws.
    /// </summary>
    public static bool EqualsIgnoreCase(this string value, string compareTo)
    {
        return value.Equals(compareTo, StringComparison.InvariantCultureIgnoreCase);
    }

    public static string[] GetCommaSeparatedValues(this string value)
    {
        return value?.GetValueSeparatedBy(",");
    }
    
    public static string[] GetColonSeparatedValues(this string value)
    {
        return value?.GetValueSeparatedBy(":");
    }
    
    private static string[] GetValueSeparatedBy(this string value, string separator)
    {
        return value?.Split(separator.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
    }
}
