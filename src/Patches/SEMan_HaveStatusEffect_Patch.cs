/*
 * Under the waterproof potion, a name query for Wet removes any Wet effect and reports false.
 */
using EnhancedPotions.Core;
using EnhancedPotions.Utils;
using HarmonyLib;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(SEMan), nameof(SEMan.HaveStatusEffect), typeof(string))]
public static class SEMan_HaveStatusEffect_Patch
{
    private const string WetStatusEffectName = "Wet";
    /// <summary>
    /// Hashed once with the game's stable hash, so it matches hashes computed from a name or passed
    /// to AddStatusEffect.
    /// </summary>
    private static readonly int WetStatusEffectNameHash = StringExtensionMethods.GetStableHashCode(WetStatusEffectName);

    /// <summary>
    /// While Waterproof is active, any lingering Wet effect is removed on each query for Wet.
    /// </summary>
    private static void Postfix(ref string name, ref bool __result, ref SEMan __instance)
    {
        if (HasWetEffectAndWaterproofPotion(name.GetStableHashCode(), __instance))
        {
            __instance.RemoveStatusEffect(WetStatusEffectNameHash, true);
            __result = false;
        }
    }

    /// <summary>
    /// True only when the hash is Wet's and the manager holds an extended effect with Waterproof.
    /// </summary>
    public static bool HasWetEffectAndWaterproofPotion(int nameHash, SEMan seMan)
    {
        return nameHash == WetStatusEffectNameHash && seMan.HasEffect(PotionEffects.Waterproof);
    }
}
