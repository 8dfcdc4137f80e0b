/*
 * After a successful consume by a player under the puke effect, removes potion status effects and
 * clears all food.
 */
using System.Linq;
using EnhancedPotions.Core;
using EnhancedPotions.StatusEffects;
using EnhancedPotions.Utils;
using HarmonyLib;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(Player), nameof(Player.ConsumeItem))]
public static class Player_ConsumeItem_Patch
{
    private static void Postfix(ref Player __instance, ref bool __result)
    {
        if (__instance.HasEffect(PotionEffects.Puke) && __result)
        {
            // Matches two kinds of effect: timed SE_Stats whose name contains "potion" in any
            // case, and extended effects whose config lacks Puke. A null config compares unequal
            // to false, so it is kept. ToList snapshots the matches before they are removed.
            foreach (var effect in __instance.GetSEMan().GetStatusEffects().Where(effect =>
                         (effect.m_ttl > 0 && effect.name.IndexOf("potion",
                             System.StringComparison.InvariantCultureIgnoreCase) >= 0 && effect is SE_Stats) ||
                         (effect is StatusEffectExtended extended &&
                          extended.PotionEffectsConfig?.Effects.ContainsKey(PotionEffects.Puke) == false)).ToList())
            {
                __instance.GetSEMan().RemoveStatusEffect(effect, true);
            }

            __instance.ClearFood();
        }
    }
}
