/*
 * Applies the same scaling as the jog patch to run speed; the fly effect's runSpeed also passes
 * through this factor.
 */
using EnhancedPotions.Core;
using EnhancedPotions.Utils;
using HarmonyLib;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(Player), nameof(Player.GetRunSpeedFactor))]
public static class Player_GetRunSpeedFactor_Patch
{
    private static void Postfix(ref Player __instance, ref float __result)
    {
        float? effectMultiplier = __instance.GetEffectTotalMultiplier(PotionEffects.OnLandSpeedMultiplier);
        if (effectMultiplier != null)
        {
            __result *= (float)effectMultiplier;
        }
    }
}
