using System.IO;
using EnhancedPotions.Utils;
using Newtonsoft.Json;

namespace EnhancedPotions.Core;

/// <summary>
/// Reads and writes settings.json in the plugin folder.
/// </summary>
public static class SettingsManager
{
    private static string SettingsPath => Path.Combine(PathHelper.GetInstance().GetPluginPath(), "settings.json");

    /// <summary>
    /// Returns null when there is no settings file.
    /// </summary>
    public static EnhancedPotionSettings Initialize()
    {
        return File.Exists(SettingsPath)
            ? JsonConvert.DeserializeObject<EnhancedPotionSettings>(File.ReadAllText(SettingsPath))
            : null;
    }

    /// <summary>
    /// The migrated recipe replaces the recipe with the same mead prefab name, or is added.
    /// </summary>
    public static void MigratePotionCfgFile(EnhancedPotionSettings settings, PotionConfig potionConfig)
    {
        int index = settings.Recipes.FindIndex(recipe => recipe.MeadPrefabName == potionConfig.MeadPrefabName);
        if (index < 0)
        {
            settings.Recipes.Add(potionConfig);
        }
        else
        {
            settings.Recipes[index] = potionConfig;
        }
    }

    public static void Save(EnhancedPotionSettings settings)
    {
        File.WriteAllText(SettingsPath, JsonConvert.SerializeObject(settings, Formatting.Indented));
    }
}
