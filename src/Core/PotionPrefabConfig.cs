using System.Globalization;
using EnhancedPotions.StatusEffects;
using EnhancedPotions.Utils;
using Jotunn.Entities;
using UnityEngine;

namespace EnhancedPotions.Core;

/// <summary>
/// The potion: a clone of a game mead whose drink gives the recipe's effects for Cooldown seconds.
/// </summary>
public class PotionPrefabConfig : CustomItem
{
    public PotionPrefabConfig(PotionConfig potionConfig) : base(potionConfig.PotionPrefabName, "MeadTasty")
    {
        var shared = ItemDrop.m_itemData.m_shared;
        shared.m_itemType = ItemDrop.ItemData.ItemType.Consumable;
        ItemDrop.m_itemData.m_dropPrefab = ItemPrefab;
        shared.m_icons[0] = PrefabUtils.GetSprite(potionConfig.PotionPrefabName);
        shared.m_name = potionConfig.ItemName;
        shared.m_description = potionConfig.PotionDescription;

        var statusEffect = ScriptableObject.CreateInstance<StatusEffectExtended>();
        // Named after the mead base: Puke ends effects whose name holds "potion", its own too.
        statusEffect.name = $"SE_{potionConfig.MeadPrefabName}";
        statusEffect.m_name = potionConfig.ItemName;
        statusEffect.m_tooltip = potionConfig.EffectTooltip;
        statusEffect.m_startMessage = potionConfig.ConsumptionMessage;
        statusEffect.m_ttl = potionConfig.Cooldown;
        statusEffect.m_icon = shared.m_icons[0];
        foreach (string effect in potionConfig.Effects)
        {
            string[] nameAndValue = effect.GetColonSeparatedValues();
            statusEffect.PotionEffectsConfig.Effects.AddOrUpdate(nameAndValue[0].ParseEnum<PotionEffects>(),
                float.Parse(nameAndValue[1], CultureInfo.InvariantCulture));
        }

        // The game raises the max carry weight by the effect's added carry weight.
        statusEffect.m_addMaxCarryWeight = statusEffect.PotionEffectsConfig.Effects.GetValueOrDefault(PotionEffects.Weight);
        shared.m_consumeStatusEffect = statusEffect;
    }
}
