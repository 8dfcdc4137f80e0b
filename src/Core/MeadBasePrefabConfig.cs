using EnhancedPotions.Utils;
using Jotunn.Entities;

namespace EnhancedPotions.Core;

/// <summary>
/// The mead base: a clone of the game's tasty mead base that has to be fermented into the potion.
/// </summary>
public class MeadBasePrefabConfig : CustomItem
{
    public MeadBasePrefabConfig(PotionConfig potionConfig) : base(potionConfig.MeadPrefabName, "MeadBaseTasty")
    {
        var shared = ItemDrop.m_itemData.m_shared;
        shared.m_itemType = ItemDrop.ItemData.ItemType.Material;
        // Dropped items spawn as this item rather than the base it was copied from.
        ItemDrop.m_itemData.m_dropPrefab = ItemPrefab;
        shared.m_weight = 5.0f;
        shared.m_maxStackSize = 1;
        shared.m_icons[0] = PrefabUtils.GetSprite(potionConfig.MeadPrefabName);
        shared.m_name = "Mead base: " + potionConfig.ItemName;
        shared.m_description = "Needs to be fermented!";
    }
}
