/*
 * Scales jog speed by the product of all active on-land speed multipliers, e.g. 1.5 and 2 give 3;
 * with none active the result is unchanged.
 */
using EnhancedPotions.Core;
using EnhancedPotions.Utils;
using HarmonyLib;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(Player), nameof(Player.GetJogSpeedFactor))]
public static class Player_GetJogSpeedFactor_Patch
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
