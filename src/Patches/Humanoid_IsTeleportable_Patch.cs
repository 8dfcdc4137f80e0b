/*
 * While the portal potion effect is active, reports the character as teleportable and skips the
 * game's own check entirely.
 */
using EnhancedPotions.Core;
using EnhancedPotions.StatusEffects;
using EnhancedPotions.Utils;
using HarmonyLib;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(Humanoid), nameof(Humanoid.IsTeleportable))]
public static class Humanoid_IsTeleportable_Patch
{
    private static bool Prefix(ref Humanoid __instance, ref bool __result)
    {
        if (__instance.HasEffect(PotionEffects.Portal))
        {
            __result = true;
            return false;
        }

        return true;
    }
}
