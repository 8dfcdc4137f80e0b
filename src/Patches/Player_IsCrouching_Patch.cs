/*
 * Reports not crouching and skips the original while a fly-effect player is airborne, since Crouch
 * is used there to descend.
 */
using EnhancedPotions.Utils;
using HarmonyLib;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(Player), nameof(Player.IsCrouching))]
public static class Player_IsCrouching_Patch
{
    private static bool Prefix(ref Player __instance, ref bool __result)
    {
        if (__instance.HasFlyEffect() && !__instance.IsOnGround())
        {
            __result = false;
            return false;
        }

        return true;
    }
}
