/*
 * Parses an enum member name; Enum.Parse matches case-sensitively and throws on unknown names.
 */
using System;

namespace EnhancedPotions.Utils;

public static class EnumExtensions
{
    public static T ParseEnum<T>(this string value) where T: Enum
    { 
        return (T)Enum.Parse(typeof(T), value);
    }
}
