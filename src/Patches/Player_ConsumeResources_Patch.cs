/*
 * Before crafting consumes resources, unequips every equipped inventory item whose shared name
 * matches a requirement's item name, ignoring case. An equipped item listed as an ingredient is
 * therefore unequipped before removal. Every requirement is checked against every inventory item.
 */
using EnhancedPotions.Utils;
using HarmonyLib;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(Player), nameof(Player.ConsumeResources))]
public static class Player_ConsumeResources_Patch
{
    private static void Prefix(ref Player __instance, ref Piece.Requirement[] requirements)
    {
        foreach (var requirement in requirements)
        {
            foreach (var inventoryItem in __instance.GetInventory().GetAllItems())
            {
                var requirementItemShared = requirement.m_resItem.m_itemData.m_shared;
                
                if (inventoryItem.m_equipped && requirementItemShared.m_name.EqualsIgnoreCase(inventoryItem.m_shared.m_name))
                {
                    __instance.UnequipItem(inventoryItem);
                }
            }
        }
    }
}
