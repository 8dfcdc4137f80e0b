/*
 * Lets extended potion effects adjust maximum carry weight. This happens only when a configuration
 * type found by reflection reports its Player section enabled. The check runs on the first call
 * and is cached.
 */
using System;
using System.Linq;
using System.Reflection;
using EnhancedPotions.StatusEffects;
using EnhancedPotions.Utils;
using HarmonyLib;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(SEMan), nameof(SEMan.ModifyMaxCarryWeight))]
public static class SEMan_ModifyMaxCarryWeight_Patch
{
    /// <summary>
    /// Null until first computed; afterwards fixed for the process.
    /// </summary>
    private static bool? _valheimPlusPlayerConfigEnabled;

    private static bool IsValheimPlusPlayerConfigEnabled()
    {
        try
        {
            // Returns false at once when no Harmony-patched method has this name.
            if (!Harmony.GetAllPatchedMethods().Any(method =>
                    method.Name.EqualsIgnoreCase(nameof(SEMan.ModifyMaxCarryWeight))))
            {
                return false;
            }

            // throwOnError makes a missing assembly or type throw; the catch below turns that, a
            // missing field, or a non-bool value into false.
            Type configurationType = Type.GetType("ValheimPlus.Configurations.Configuration, ValheimPlus", true);
            PropertyInfo current = configurationType.GetProperty("Current");
            object configCurrent = current?.GetValue(null);
            object player = configCurrent?.GetType().GetProperty("Player")?.GetValue(configCurrent);
            if (player != null)
            {
                return (bool)player.GetType().GetField("IsEnabled").GetValue(player);
            }
        }
        catch (Exception)
        {
            // ignored
        }

        return false;
    }

    private static void Postfix(ref SEMan __instance, ref float baseLimit, ref float limit)
    {
        _valheimPlusPlayerConfigEnabled ??= IsValheimPlusPlayerConfigEnabled();

        if (!_valheimPlusPlayerConfigEnabled.GetValueOrDefault())
        {
            return;
        }
        
        foreach (var statusEffect in __instance
                     .GetStatusEffects().Where(statusEffect => statusEffect is StatusEffectExtended))
        {
            // Each matching effect receives the running limit by reference, so changes stack in
            // status-effect order.
            statusEffect.ModifyMaxCarryWeight(baseLimit, ref limit);
        }
    }
}
