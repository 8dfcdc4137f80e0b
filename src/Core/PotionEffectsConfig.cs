/*
 * Holds each effect a potion gives, keyed by effect, with its value.
 */
using System.Collections.Generic;

namespace EnhancedPotions.Core;

public class PotionEffectsConfig
{
    public IDictionary<PotionEffects, float> Effects { get; } = new Dictionary<PotionEffects, float>();
}
