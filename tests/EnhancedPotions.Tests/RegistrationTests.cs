/*
 * Checks what a start puts into the game from the settings: for each enabled recipe a mead base, a
 * potion, a cauldron recipe and a fermenter conversion. It also checks the logged messages for a
 * disabled recipe and for one with too many requirements, and that icons load from both folder
 * layouts GameHost can build.
 */
using System.IO;
using EnhancedPotions.Core;
using Jotunn.Managers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace EnhancedPotions.Tests;

public class RegistrationTests
{
    [Fact]
    public void Every_shipped_recipe_puts_its_mead_base_potion_cauldron_recipe_and_conversion_into_the_game()
    {
        var host = new GameHost();
        string settings = File.ReadAllText(host.SettingsPath);

        host.Start();
        // Start has already raised this event once, so the Assert.Single checks below also show
        // that raising it again adds no duplicate items or recipes.
        ItemManager.InvokeOnVanillaItemsAvailable();
        // The fermenter is made after Start, and its conversion list is expected to hold the
        // registered conversions.
        var fermenter = new GameObject("fermenter").AddComponent<Fermenter>();

        foreach (PotionConfig recipe in JsonConvert.DeserializeObject<EnhancedPotionSettings>(settings).Recipes)
        {
            ItemDrop mead = Assert.Single(host.ObjectDB.m_items, item => item.name == recipe.MeadPrefabName).GetComponent<ItemDrop>();
            ItemDrop potion = host.Item(recipe.PotionPrefabName);
            Assert.Equal($"Mead base: {recipe.ItemName}", mead.m_itemData.m_shared.m_name);
            Assert.Equal(recipe.ItemName, potion.m_itemData.m_shared.m_name);
            Recipe cauldronRecipe = Assert.Single(host.ObjectDB.m_recipes, gameRecipe => gameRecipe.m_item == mead);
            Assert.Equal("Cauldron", cauldronRecipe.m_craftingStation.m_name);
            Assert.Equal(recipe.Requirements.Length, cauldronRecipe.m_resources.Length);
            Assert.Contains(fermenter.m_conversion, conversion => conversion.m_from == mead && conversion.m_to == potion
                && conversion.m_producedItems == recipe.PotionOutputQuantity);
        }

        // A start without an old config file leaves the settings file unchanged to the character.
        Assert.Equal(settings, File.ReadAllText(host.SettingsPath));
    }

    [Fact]
    public void Disabled_recipes_are_skipped_and_recipes_over_four_requirements_get_no_cauldron_recipe()
    {
        var host = new GameHost();
        JObject settings = host.Settings;
        settings["Recipes"]![0]!["Enabled"] = false;
        // Five requirements, one over the limit of four: the potion and its conversion are still
        // registered, but the cauldron recipe is not.
        settings["Recipes"]![1]!["Requirements"] = new JArray("GreydwarfEye:1", "SurtlingCore:1", "DragonEgg:1", "Needle:1", "Honey:1");
        host.Settings = settings;

        host.Start();
        var fermenter = new GameObject("fermenter").AddComponent<Fermenter>();

        Assert.Contains("Skipping Megingjord's extract's recipe.", host.Log);
        Assert.Null(host.Item("WeightMeadBase"));
        Assert.Null(host.Item("WeightPotion"));
        Assert.DoesNotContain(host.ObjectDB.m_recipes, recipe => recipe.name == "Recipe_WeightMeadBase");
        Assert.Contains("Invalid recipe (Bifröst's apozem) found!", host.Log);
        ItemDrop mead = host.Item("PortalMeadBase");
        Assert.NotNull(host.Item("PortalPotion"));
        Assert.DoesNotContain(host.ObjectDB.m_recipes, recipe => recipe.m_item == mead);
        Assert.Contains(fermenter.m_conversion, conversion => conversion.m_from == mead);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Icons_load_from_a_manual_and_from_a_packaged_install(bool packaged)
    {
        var host = new GameHost(packaged).Start();

        // Both layouts must give the 64-pixel texture named after the potion prefab from the
        // copied Assets files.
        Sprite icon = host.Item("WeightPotion").m_itemData.m_shared.m_icons[0];
        Assert.Equal("WeightPotion-sprite", icon.texture.name);
        Assert.Equal(64, icon.texture.width);
    }
}
