/*
 * Builds, for one settings recipe, the mead base item, the potion item and a cauldron recipe that
 * turns the listed requirements into the mead base. Create calls the mead factory first, so that
 * the new item's ItemDrop can be the recipe's output, and calls the potion factory last.
 * ObjectDB.instance must already hold the game's MeadBaseTasty recipe and every required item when
 * Create runs.
 */
using System;
using System.Linq;
using EnhancedPotions.Utils;
using Jotunn.Entities;
using UnityEngine;

namespace EnhancedPotions.Core;

/// <summary>
/// A recipe's two items and the cauldron recipe that makes its mead base.
/// </summary>
public class MeadToPotionRecipe
{
    private MeadToPotionRecipe(CustomItem meadPrefabConfig, CustomItem potionPrefabConfig, PotionConfig potionConfig,
        CustomRecipe recipe)
    {
        MeadPrefabConfig = meadPrefabConfig;
        PotionPrefabConfig = potionPrefabConfig;
        PotionConfig = potionConfig;
        Recipe = recipe;
    }

    public CustomItem MeadPrefabConfig { get; }
    public CustomItem PotionPrefabConfig { get; }
    public PotionConfig PotionConfig { get; }
    public CustomRecipe Recipe { get; }

    /// <summary>
    /// The mead base is brewed where the game brews its own mead bases, from the requirements
    /// "ItemId:Quantity".
    /// </summary>
    public static MeadToPotionRecipe Create(Func<PotionConfig, CustomItem> createMead,
        Func<PotionConfig, CustomItem> createPotion, PotionConfig potionConfig)
    {
        CustomItem mead = createMead(potionConfig);
        var recipe = ScriptableObject.CreateInstance<Recipe>();
        recipe.name = $"Recipe_{potionConfig.MeadPrefabName}";
        recipe.m_item = mead.ItemDrop;
        recipe.m_amount = potionConfig.MeadOutputQuantity;
        // First throws when no game recipe makes MeadBaseTasty, so this must run after the game's
        // recipes exist.
        recipe.m_craftingStation = ObjectDB.instance.m_recipes
            .First(gameRecipe => gameRecipe.m_item.name == "MeadBaseTasty").m_craftingStation;
        recipe.m_resources = potionConfig.Requirements.Select(requirement =>
        {
            // Index 0 is the item id and index 1 the quantity, so "Honey:10" becomes a requirement
            // of 10 Honey; int.Parse throws on a quantity that is not a whole number.
            string[] itemAndQuantity = requirement.GetColonSeparatedValues();
            return new Piece.Requirement
            {
                m_resItem = ObjectDB.instance.GetItemPrefab(itemAndQuantity[0]).GetComponent<ItemDrop>(),
                m_amount = int.Parse(itemAndQuantity[1])
            };
        }).ToArray();

        // ToArray above runs the whole requirement list at once, so a bad entry throws before
        // either CustomRecipe or the potion item is made.
        return new MeadToPotionRecipe(mead, createPotion(potionConfig), potionConfig, new CustomRecipe(recipe));
    }
}
