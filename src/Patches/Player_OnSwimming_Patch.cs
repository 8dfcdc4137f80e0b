/*
 * Scales the player's swim stamina drain by the product of swim-drain multipliers before each swim
 * update. Once no such effect is active, the game's values are restored.
 */
using EnhancedPotions.Core;
using EnhancedPotions.Utils;
using HarmonyLib;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(Player), nameof(Player.OnSwimming))]
public static class Player_OnSwimming_Patch
{
    /// <summary>
    /// The game's original drain values, captured the first time a multiplier applies; static, so
    /// shared by every Player instance.
    /// </summary>
    private static float? _startingSwimStaminaDrainMaxSkill;
    private static float? _startingSwimStaminaDrainMinSkill;

    private static void Prefix(ref Player __instance)
    {
        float? swimDrainFactor = __instance.GetEffectTotalMultiplier(PotionEffects.SwimDrainFactor);
        if (swimDrainFactor != null)
        {
            _startingSwimStaminaDrainMinSkill ??= __instance.m_swimStaminaDrainMinSkill;
            // Scaling from the cached base stops the factor from compounding: a base of 5 with
            // factor 0.5 stays 2.5 on every call instead of halving again.
            __instance.m_swimStaminaDrainMinSkill = _startingSwimStaminaDrainMinSkill.Value * (float)swimDrainFactor;
            
            _startingSwimStaminaDrainMaxSkill ??= __instance.m_swimStaminaDrainMaxSkill;
            __instance.m_swimStaminaDrainMaxSkill = _startingSwimStaminaDrainMaxSkill.Value * (float)swimDrainFactor;
        }
        else if (_startingSwimStaminaDrainMinSkill != null && _startingSwimStaminaDrainMaxSkill != null)
        {
            __instance.m_swimStaminaDrainMinSkill = _startingSwimStaminaDrainMinSkill.Value;
            __instance.m_swimStaminaDrainMaxSkill = _startingSwimStaminaDrainMaxSkill.Value;
        }
    }
}
