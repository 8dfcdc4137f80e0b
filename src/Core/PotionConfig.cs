namespace EnhancedPotions.Core;

/// <summary>
/// One recipe of settings.json: the mead base crafted at the cauldron, the potion it ferments
/// into, and the effect the potion gives.
/// </summary>
public class PotionConfig
{
    /// <summary>
    /// The most requirements that a crafting recipe holds.
    /// </summary>
    private const int MaxRequirements = 4;

    public PotionConfig(bool enabled, string meadPrefabName, string potionPrefabName, string itemName,
        string[] requirements, int meadOutputQuantity, int potionOutputQuantity, int cooldown,
        string effectTooltip, string potionDescription, string consumptionMessage, string[] effects)
    {
        Enabled = enabled;
        MeadPrefabName = meadPrefabName;
        PotionPrefabName = potionPrefabName;
        ItemName = itemName;
        Requirements = requirements;
        MeadOutputQuantity = meadOutputQuantity;
        PotionOutputQuantity = potionOutputQuantity;
        Cooldown = cooldown;
        EffectTooltip = effectTooltip;
        PotionDescription = potionDescription;
        ConsumptionMessage = consumptionMessage;
        Effects = effects;
    }

    public bool Enabled { get; }
    public string MeadPrefabName { get; }
    public string PotionPrefabName { get; }
    public string ItemName { get; }
    /// <summary>
    /// Entries of the form "ItemId:Quantity".
    /// </summary>
    public string[] Requirements { get; }
    public int MeadOutputQuantity { get; }
    public int PotionOutputQuantity { get; }
    /// <summary>
    /// How long the effect lasts, in seconds.
    /// </summary>
    public int Cooldown { get; }
    public string EffectTooltip { get; }
    public string PotionDescription { get; }
    public string ConsumptionMessage { get; }
    /// <summary>
    /// Entries of the form "EffectName:value", the names those of <see cref="PotionEffects"/>.
    /// </summary>
    public string[] Effects { get; }

    public bool HasValidRequirements() => Requirements.Length <= MaxRequirements;
}
