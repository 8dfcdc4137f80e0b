namespace EnhancedPotions.Core;

/// <summary>
/// The effects a potion can give; settings name them in a recipe's Effects as "Name:value".
/// </summary>
public enum PotionEffects
{
    Weight,
    Portal,
    Fly,
    WaterSink,
    SwimDrainFactor,
    Waterproof,
    Puke,
    OnLandSpeedMultiplier
}
