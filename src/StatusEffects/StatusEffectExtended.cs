/*
 * An SE_Stats status effect that carries the potion effects config; the initializer keeps the
 * config non-null unless it is set to null.
 */
using EnhancedPotions.Core;
using UnityEngine;

namespace EnhancedPotions.StatusEffects;

public class StatusEffectExtended : SE_Stats
{
    public PotionEffectsConfig PotionEffectsConfig { get; set; } = new PotionEffectsConfig();
}
