/*
 * Blocks jumping while a character with the water-sink effect is swimming; returning false skips
 * the game's own Jump.
 */
using EnhancedPotions.Core;
using EnhancedPotions.Utils;
using HarmonyLib;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(Character), nameof(Character.Jump))]
public static class Character_Jump_Patch
{
    private static bool Prefix(ref Character __instance)
    {
        if (__instance.HasWaterSinkEffect() && __instance.IsSwimming())
        {
            return false;
        }

        return true;
    }
}
