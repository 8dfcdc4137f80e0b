/*
 * Refuses to add Wet while the waterproof potion effect is active, using the same check as the
 * HaveStatusEffect patch. Returning false skips the original add.
 */
using EnhancedPotions.Utils;
using HarmonyLib;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(SEMan), nameof(SEMan.AddStatusEffect), typeof(int), typeof(bool), typeof(int), typeof(float))]
public static class SEMan_AddStatusEffect_Patch
{
    private static bool Prefix(ref int nameHash, ref bool resetTime, ref int itemLevel, ref float skillLevel, 
        ref SEMan __instance)
    {
        if (SEMan_HaveStatusEffect_Patch.HasWetEffectAndWaterproofPotion(nameHash, __instance))
        {
            return false;
        }

        return true;
    }
}
