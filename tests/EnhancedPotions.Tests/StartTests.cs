/*
 * Covers start-up paths that depend on the install files. A missing settings file or a disabled
 * mod logs a warning, and then nothing is registered or patched. An old config file is merged into
 * the settings and renamed, while one that fails to parse is left in place, the settings stay
 * untouched and the recipes still load.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EnhancedPotions.Tests;

public class StartTests
{
    [Theory]
    [InlineData(false, "No settings found. Mod is disabled.")]
    [InlineData(true, "Mod is disabled.")]
    public void Without_settings_or_with_the_mod_disabled_nothing_is_registered_or_patched(bool settingsFile, string warning)
    {
        var host = new GameHost();
        if (settingsFile)
        {
            JObject settings = host.Settings;
            settings["Enabled"] = false;
            host.Settings = settings;
        }
        else
        {
            File.Delete(host.SettingsPath);
        }

        host.Start();

        Assert.Contains($"[Warning:EnhancedPotions] {warning}", host.Log);
        Assert.Null(host.Item("WeightMeadBase"));
        // The single recipe is the one ObjectDB holds without the mod, so none were added.
        Assert.Single(host.ObjectDB.m_recipes);
        Assert.False(GameHost.Patched);
    }

    [Fact]
    public void The_old_config_file_is_migrated_into_the_settings_and_renamed()
    {
        var host = new GameHost();
        JObject shipped = host.Settings;
        JObject settings = host.Settings;
        var recipes = (JArray)settings["Recipes"];
        recipes.Single(recipe => (string)recipe["MeadPrefabName"] == "WeightMeadBase")["Requirements"] = new JArray("Honey:1");
        recipes.Single(recipe => (string)recipe["MeadPrefabName"] == "PortalMeadBase").Remove();
        recipes.Single(recipe => (string)recipe["MeadPrefabName"] == "FlyMeadBase")["Cooldown"] = 1;
        host.Settings = settings;
        // The config file names only the weight recipe and sets two of its keys; the settings file
        // has been edited beforehand in three recipes to show which edits survive.
        File.WriteAllText(host.ConfigFilePath,
            "## Settings file\n[WeightMeadBase Recipe]\n# How long\nCooldown = 100\nItemName = Strong brew\n");

        host.Start();

        JToken Recipe(JObject json, string meadPrefabName) =>
            json["Recipes"]!.Single(recipe => (string)recipe["MeadPrefabName"] == meadPrefabName);
        JObject migrated = host.Settings;
        JToken expectedWeight = Recipe(shipped, "WeightMeadBase");
        expectedWeight["Cooldown"] = 100;
        expectedWeight["ItemName"] = "Strong brew";
        // The weight recipe named in the config file is rebuilt from the shipped values plus its
        // two keys, so the Honey:1 edit is lost; the removed portal recipe comes back as shipped;
        // the fly edit, absent from the config file, is kept.
        Assert.True(JToken.DeepEquals(expectedWeight, Recipe(migrated, "WeightMeadBase")));
        Assert.True(JToken.DeepEquals(Recipe(shipped, "PortalMeadBase"), Recipe(migrated, "PortalMeadBase")));
        Assert.Equal(1, (int)Recipe(migrated, "FlyMeadBase")["Cooldown"]);
        Assert.False(File.Exists(host.ConfigFilePath));
        // The config file is renamed rather than deleted, with a suffix after "migrated_".
        Assert.Single(Directory.GetFiles(Path.GetDirectoryName(host.ConfigFilePath)!, "callevan.EnhancedPotions.cfg.migrated_*"));
        Assert.Equal("Strong brew", host.Item("WeightPotion").m_itemData.m_shared.m_name);
        Assert.Equal("Mead base: Strong brew", host.Item("WeightMeadBase").m_itemData.m_shared.m_name);
    }

    [Fact]
    public void A_config_file_that_fails_to_migrate_stays_for_the_next_start()
    {
        var host = new GameHost();
        string settings = File.ReadAllText(host.SettingsPath);
        // "soon" is not a number, so parsing the Cooldown value fails.
        File.WriteAllText(host.ConfigFilePath, "[WeightMeadBase Recipe]\nCooldown = soon\n");

        host.Start();

        Assert.Contains("Migrating failed!", host.Log);
        Assert.True(File.Exists(host.ConfigFilePath));
        Assert.Equal(settings, File.ReadAllText(host.SettingsPath));
        Assert.NotNull(host.Item("WeightPotion"));
    }
}
