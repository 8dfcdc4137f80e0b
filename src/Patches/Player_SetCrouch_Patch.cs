/*
 * Ignores crouch requests while a fly-effect player is airborne, keeping Crouch free for
 * descending.
 */
using EnhancedPotions.Utils;
using HarmonyLib;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(Player), nameof(Player.SetCrouch))]
public static class Player_SetCrouch_Patch
{
    private static bool Prefix(ref Player __instance)
    {
        if (__instance.HasFlyEffect() && !__instance.IsOnGround())
        {
            return false;
        }

        return true;
    }
}
