/*
 * Loads the settings and converts an older BepInEx config file into them once. Only when settings
 * exist and are enabled does it apply every Harmony patch in the assembly and wait for Jotunn's
 * vanilla-items event to register items. Awake must run first because it sets MainLogger and
 * _settings, which both the migration and RegisterPrefabs read. Each enabled potion recipe becomes
 * a mead base item, a potion item, a crafting recipe when its requirements pass validation, and a
 * fermenter conversion from mead base to potion.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using EnhancedPotions.Core;
using EnhancedPotions.Utils;
using HarmonyLib;
using Jotunn.Configs;
using Jotunn.Entities;
using Jotunn.Managers;
using Jotunn.Utils;

namespace EnhancedPotions;

[BepInPlugin(PluginGuid, "EnhancedPotions", PluginVersion)]
[BepInDependency(Jotunn.Main.ModGuid)]
[NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.Minor)]
public class EnhancedPotions : BaseUnityPlugin
{
    public const string PluginGuid = "callevan.EnhancedPotions";
    public const string PluginVersion = "0.3.24";
    private static readonly Harmony Harmony = new("mod.EnhancedPotions");
    /// <summary>
    /// Static so that patch classes and helpers can log through the plugin's BepInEx logger; it is
    /// null until Awake runs.
    /// </summary>
    public static BepInEx.Logging.ManualLogSource MainLogger { get; private set; }
    private EnhancedPotionSettings _settings;

    private void Awake()
    {
        MainLogger = Logger;
        _settings = SettingsManager.Initialize();
        // A null result means no settings could be loaded, so nothing is patched or registered.
        if (_settings is null)
        {
            MainLogger.LogWarning("No settings found. Mod is disabled. Check installation guide: " +
                                  "https://docs.example/project/EnhancedPotions/#installation");
            return;
        }
        
        // Migration runs before the Enabled check, so an old config file is converted even when
        // the mod ends up disabled.
        MigrateSettingsIfNecessary();
        if (!_settings.Enabled)
        {
            MainLogger.LogWarning("Mod is disabled.");
            return;
        }

        // Registration waits for Jotunn's event instead of running here, and RegisterPrefabs
        // unsubscribes itself on its first call.
        ItemManager.OnVanillaItemsAvailable += RegisterPrefabs;
        Harmony.PatchAll();
    }
    
    private void MigrateSettingsIfNecessary()
    {
        // The old file is renamed only at the end of a successful migration, so while it exists
        // migration is still pending. A failure leaves it in place, and migration is tried again
        // on the next launch.
        if (File.Exists(Config.ConfigFilePath))
        {
            try
            {
                MainLogger.LogInfo("Migrating from old config file...");
                // Reads one recipe's values from the old file through Config.Bind, which returns
                // the stored value when the section and key exist and the given default otherwise.
                // The section is named after the mead prefab, e.g. "WeightMeadBase Recipe".
                PotionConfig CreatePotionRecipe(string meadPrefabName, string potionPrefabName, string itemName, 
                    string requirements, int meadOutputQuantity, int potionOutputQuantity, int cooldown, 
                    string effectTooltip, string potionDescription, string consumptionMessage, string effects)
                {
                    string sectionName = $"{meadPrefabName} Recipe";
                
                    bool recipeEnabled = Config
                        .Bind(sectionName, "Enabled", true, "Enables/Disables the recipe")
                        .Value;
                
                    // Requirements stay as raw "ItemId:Quantity" strings; the weight default
                    // splits into four entries such as "TrophyFrostTroll:10".
                    string[] requirementsList = Config
                        .Bind(sectionName, "Requirements", requirements,
                            "Recipe requirements separated by commas. **MAXIMUM** of 4 requirements. Format: ItemId:Quantity")
                        .Value.GetCommaSeparatedValues();
                
                    string recipeItemName = Config
                        .Bind(sectionName, "ItemName", itemName,
                            $"Name of the item. **Caution** changing it after unlocking recipes or " +
                            $"creating the items in game. For example in English it will show: \"Mead Base: " +
                            $"{{ItemName}}\" for a mead base and just \"{{ItemName}}\" for a potion")
                        .Value;
                
                    int meadOutput = Config
                        .Bind(sectionName, "MeadOutputQuantity", meadOutputQuantity,
                            "Quantity of mead base that the recipe makes")
                        .Value;
                
                    int potionOutput = Config
                        .Bind(sectionName, "PotionOutputQuantity", potionOutputQuantity,
                            "Quantity of the potions after fermenting")
                        .Value;
                
                    int effectDuration = Config
                        .Bind(sectionName, "Cooldown", cooldown,
                            "How long the effect will last in seconds")
                        .Value;
                
                    string tooltip = Config
                        .Bind(sectionName, "EffectTooltip", effectTooltip,
                            "Message shown in the effects panel")
                        .Value;
                
                    string description = Config
                        .Bind(sectionName, "PotionDescription", potionDescription,
                            "Shown in potion's tooltip")
                        .Value;
                
                    string message = Config
                        .Bind(sectionName, "ConsumptionMessage", consumptionMessage,
                            "Message to show when the potion in consumed")
                        .Value;
                
                    // Effects are not read from the old file: the given default, such as
                    // "Weight:250", is split directly into one "Effect:value" entry.
                    string[] effectsList = effects.GetCommaSeparatedValues();

                    return new PotionConfig(recipeEnabled, meadPrefabName, potionPrefabName, recipeItemName, requirementsList, 
                        meadOutput, potionOutput, effectDuration, tooltip, description, message, effectsList);
                }
                
                PotionConfig weightRecipe = CreatePotionRecipe(
                    "WeightMeadBase", "WeightPotion", "Megingjord's extract", 
                    "TrophyFrostTroll:10,DragonEgg:1,BeltStrength:1,LoxPie:5", 1, 5, 600, 
                    "Increased max carry weight", "Gives the drinker a god's strength", "You feel strong like a god",
                    $"{PotionEffects.Weight}:250");
            
                PotionConfig portalRecipe = CreatePotionRecipe("PortalMeadBase", "PortalPotion", "Bifröst's apozem",
                    "GreydwarfEye:200,SurtlingCore:10,DragonEgg:1,Needle:15", 1, 5, 450,
                    "Portal usage without any restrictions", "Allows unrestricted Portal use", 
                    "You feel transcendent", $"{PotionEffects.Portal}:0");
                
                // Both recipes are merged into the settings and saved before the old file is
                // moved, so an exception before the move leaves the file for the next attempt.
                SettingsManager.MigratePotionCfgFile(_settings, weightRecipe);
                SettingsManager.MigratePotionCfgFile(_settings, portalRecipe);
                SettingsManager.Save(_settings);
                
                // The timestamp suffix gives each renamed copy a distinct name, and File.Exists
                // stops matching on the next start.
                File.Move(Config.ConfigFilePath, 
                    $"{Config.ConfigFilePath}.migrated_{DateTime.Now:yyyy-MM-dd_HH-mm-ss}");
                MainLogger.LogInfo("Migrating completed!");
            }
            catch (Exception e)
            {
                MainLogger.LogWarning($"Migrating failed! Reason: {e}");
            }
        }
    }

    private void RegisterPrefabs()
    {
        // Unsubscribing first means registration happens once even if the event fires again later.
        ItemManager.OnVanillaItemsAvailable -= RegisterPrefabs;
        foreach (PotionConfig potionConfig in _settings.Recipes)
        {
            if (!potionConfig.Enabled)
            {
                MainLogger.LogWarning($"Skipping {potionConfig.ItemName}'s recipe.");
                continue;
            }
            
            var meadToPotionRecipe = MeadToPotionRecipe.Create(
                s => new MeadBasePrefabConfig(s), 
                s => new PotionPrefabConfig(s),
                potionConfig);

            ItemManager.Instance.AddItem(meadToPotionRecipe.MeadPrefabConfig);
            ItemManager.Instance.AddItem(meadToPotionRecipe.PotionPrefabConfig);
            // The recipe is dropped when its requirements fail validation, but both items and the
            // fermenter conversion are still added.
            if (meadToPotionRecipe.PotionConfig.HasValidRequirements())
            {
                ItemManager.Instance.AddRecipe(meadToPotionRecipe.Recipe);
            }
            else
            {
                MainLogger.LogWarning($"Invalid recipe ({meadToPotionRecipe.PotionConfig.ItemName}) found! " +
                                      "Skipping it. The maximum amount of requirements is 4.");
            }
            
            // The fermenter turns a mead base into PotionOutputQuantity potions, e.g. 5 for the
            // default weight recipe.
            ItemManager.Instance.AddItemConversion(new CustomItemConversion(new FermenterConversionConfig
            {
                FromItem = meadToPotionRecipe.PotionConfig.MeadPrefabName,
                ToItem = meadToPotionRecipe.PotionConfig.PotionPrefabName,
                ProducedItems = meadToPotionRecipe.PotionConfig.PotionOutputQuantity
            }));
        }
    }
}
