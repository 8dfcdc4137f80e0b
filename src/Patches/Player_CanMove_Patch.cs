/*
 * Forbids movement for a water-sink player who has no stamina left; the postfix can only turn the
 * game's result to false.
 */
using EnhancedPotions.Utils;
using HarmonyLib;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(Player), nameof(Player.CanMove))]
public static class Player_CanMove_Patch
{
    private static void Postfix(ref Player __instance, ref bool __result)
    {
        if (__instance.HasWaterSinkEffect() && !__instance.HaveStamina())
        {
            __result = false;
        }
    }
}
