using System.Collections.Generic;

namespace EnhancedPotions.Core;

/// <summary>
/// The contents of settings.json.
/// </summary>
public class EnhancedPotionSettings
{
    public bool Enabled { get; set; }
    public List<PotionConfig> Recipes { get; set; } = new();
}
