using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using EnhancedPotions.Utils;
using HarmonyLib;
using Jotunn.Managers;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Every test starts the plugin and reads the console, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EnhancedPotions.Tests;

/// <summary>
/// Starts the plugin as the example does, in a BepInEx folder of the test's own that holds a copy
/// of the shipped manual install.
/// </summary>
internal class GameHost
{
    public const string HarmonyId = "mod.EnhancedPotions";
    private static readonly string ShippedInstall = Path.Combine(AppContext.BaseDirectory, "BepInEx", "plugins", "EnhancedPotions");

    public GameHost(bool packaged = false)
    {
        BepInExPath = Directory.CreateTempSubdirectory("bepinex").FullName;
        Directory.CreateDirectory(Path.Combine(BepInExPath, "config"));
        PluginPath = Path.Combine(BepInExPath, "plugins", packaged ? "callevan-EnhancedPotions" : "EnhancedPotions");
        string assetsPath = packaged ? PluginPath : Path.Combine(PluginPath, "Assets");
        Directory.CreateDirectory(assetsPath);
        File.Copy(Path.Combine(ShippedInstall, "settings.json"), SettingsPath);
        foreach (string sprite in Directory.GetFiles(Path.Combine(ShippedInstall, "Assets")))
        {
            File.Copy(sprite, Path.Combine(assetsPath, Path.GetFileName(sprite)));
        }
    }

    public string BepInExPath { get; }
    public string PluginPath { get; }
    public string SettingsPath => Path.Combine(PluginPath, "settings.json");
    public string ConfigFilePath => Path.Combine(BepInExPath, "config", "callevan.EnhancedPotions.cfg");
    public ObjectDB ObjectDB { get; private set; }
    public string Log { get; private set; }

    public JObject Settings
    {
        get => JObject.Parse(File.ReadAllText(SettingsPath));
        set => File.WriteAllText(SettingsPath, value.ToString());
    }

    /// <summary>
    /// The plugin patches the game on every enabled start, so the patches of an earlier start go first.
    /// </summary>
    public GameHost Start()
    {
        new Harmony(HarmonyId).UnpatchAll(HarmonyId);
        typeof(PathHelper).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, null);
        Paths.PluginPath = Path.Combine(BepInExPath, "plugins");
        Paths.ConfigPath = Path.Combine(BepInExPath, "config");
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            ObjectDB = new GameObject("ObjectDB").AddComponent<ObjectDB>();
            new GameObject("GameCamera").AddComponent<GameCamera>();
            new GameObject("BepInEx_Manager").AddComponent<global::EnhancedPotions.EnhancedPotions>();
            ItemManager.InvokeOnVanillaItemsAvailable();
        }
        finally
        {
            Console.SetOut(console);
        }

        Log = log.ToString();
        return this;
    }

    public static bool Patched => Harmony.GetAllPatchedMethods().Any(method => Harmony.GetPatchInfo(method).Owners.Contains(HarmonyId));

    public ItemDrop Item(string prefabName) => ObjectDB.GetItemPrefab(prefabName)?.GetComponent<ItemDrop>();

    /// <summary>
    /// A player that carries a dragon egg and has drunk the given potions.
    /// </summary>
    public Player PlayerDrinking(params string[] potions)
    {
        Player player = new GameObject("Player").AddComponent<Player>();
        player.GetInventory().AddItem(ObjectDB.GetItemPrefab("DragonEgg"), 1);
        foreach (string potion in potions)
        {
            Assert.True(Eat(player, potion));
        }

        return player;
    }

    public bool Eat(Player player, string prefabName) =>
        player.ConsumeItem(player.GetInventory(), player.GetInventory().AddItem(ObjectDB.GetItemPrefab(prefabName), 1));
}
