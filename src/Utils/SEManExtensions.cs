/*
 * Answers questions about the potion effects carried by a character's extended status effects:
 * whether one is present, its first value, and the product of all its values. Every query goes
 * through GetExtendedStatusEffects, which copies the manager's list before filtering.
 */
using System.Collections.Generic;
using System.Linq;
using EnhancedPotions.Core;
using EnhancedPotions.StatusEffects;

namespace EnhancedPotions.Utils;

public static class SEManExtensions
{
    public static bool HasEffect(this SEMan seMan, PotionEffects potionEffect)
    {
        return GetExtendedStatusEffects(seMan)
            .Any(effect => effect.PotionEffectsConfig.Effects.ContainsKey(potionEffect));
    }
    
    public static bool HasEffect(this Character player, PotionEffects potionEffect)
    {
        return player.GetSEMan().HasEffect(potionEffect);
    }
    
    public static bool HasFlyEffect(this Character player)
    {
        return player.HasEffect(PotionEffects.Fly);
    }

    public static bool HasWaterSinkEffect(this Character player)
    {
        return player.HasEffect(PotionEffects.WaterSink);
    }
    
    /// <summary>
    /// Returns the value from the first matching effect only, or null when none matches.
    /// </summary>
    public static float? GetEffectValue(this Character player, PotionEffects activeEffect)
    {
        return player.GetExtendedStatusEffects()
            .FirstOrDefault(effect => effect.PotionEffectsConfig.Effects.ContainsKey(activeEffect))
            ?.PotionEffectsConfig.Effects[activeEffect];
    }
    
    /// <summary>
    /// Starts from null, so no match yields null. Each match multiplies in: for 1.5 then 2, null
    /// becomes 1 times 1.5 = 1.5, then 3.
    /// </summary>
    public static float? GetEffectTotalMultiplier(this Character player, PotionEffects activeEffect)
    {
        return player.GetExtendedStatusEffects()
            .Where(effect => effect.PotionEffectsConfig.Effects.ContainsKey(activeEffect))
            .Aggregate<StatusEffectExtended, float?>(
                null, (current, effect) => (current ?? 1F) * effect.PotionEffectsConfig.Effects[activeEffect]);
    }
    
    private static IEnumerable<StatusEffectExtended> GetExtendedStatusEffects(this Character player)
    {
        return player.GetSEMan().GetExtendedStatusEffects();
    }
    
    private static IEnumerable<StatusEffectExtended> GetExtendedStatusEffects(this SEMan seMan)
    {
        // ToArray snapshots the list, so callers can add or remove effects while iterating.
        foreach (StatusEffect effect in seMan.GetStatusEffects().ToArray())
        {
            if (effect is StatusEffectExtended statusEffectExtended)
            {
                yield return statusEffectExtended;
            }
        }
    }
}
