/*
 * Harmony prefix that runs before Player.OnSwiming and scales the player's swim stamina drain
 * fields by the potion multiplier from GetEffectTotalMultiplier. Base values are stored in static
 * fields, so scaling always starts from them, and they are written back once no multiplier is
 * returned.
 */
using HarmonyLib;
using EnhancedPotions.Core;
using EnhancedPotions.Utils;

namespace EnhancedPotions.Patches
{
    [HarmonyPatch(typeof(Player), "OnSwiming")]
    public static class Player_OnSwiming_Patch
    {
        /// <summary>
        /// These are static, so one captured base is shared by every Player instance; each is set
        /// on the first call that finds the effect.
        /// </summary>
        private static float? _startingSwimStaminaDrainMaxSkill;
        private static float? _startingSwimStaminaDrainMinSkill;

        /// <summary>
        /// Newer game versions have no OnSwiming; the patch is skipped there, so PatchAll goes on.
        /// </summary>
        private static bool Prepare() => AccessTools.DeclaredMethod(typeof(Player), "OnSwiming") != null;

        private static void Prefix(ref Player __instance)
        {
            float? swimDrainFactor = __instance.GetEffectTotalMultiplier(PotionEffects.SwimDrainFactor);
            if (swimDrainFactor != null)
            {
                // The base is captured only once. Scaling the live field instead would compound:
                // 0.5 applied on two calls would give 0.25.
                _startingSwimStaminaDrainMinSkill ??= __instance.m_swimStaminaDrainMinSkill;
                __instance.m_swimStaminaDrainMinSkill = _startingSwimStaminaDrainMinSkill.Value * swimDrainFactor.Value;

                _startingSwimStaminaDrainMaxSkill ??= __instance.m_swimStaminaDrainMaxSkill;
                __instance.m_swimStaminaDrainMaxSkill = _startingSwimStaminaDrainMaxSkill.Value * swimDrainFactor.Value;
                return;
            }
            // No base is restored before any effect has been seen, since nothing was changed yet.
            if (_startingSwimStaminaDrainMinSkill.HasValue && _startingSwimStaminaDrainMaxSkill.HasValue)
            {
                __instance.m_swimStaminaDrainMinSkill = _startingSwimStaminaDrainMinSkill.Value;
                __instance.m_swimStaminaDrainMaxSkill = _startingSwimStaminaDrainMaxSkill.Value;
            }
        }
    }
}
