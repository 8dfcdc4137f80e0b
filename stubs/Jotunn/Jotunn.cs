// Stand-in for the Jotunn modding library: the items, recipes and fermenter conversions that a
// mod adds go into the game once its items exist; textures are read from PNG files.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using HarmonyLib;
using Jotunn.Configs;
using Jotunn.Entities;
using UnityEngine;

namespace Jotunn
{
    public static class Main
    {
        public const string ModGuid = "com.jotunn.jotunn";
    }
}

namespace Jotunn.Utils
{
    public enum CompatibilityLevel
    {
        NotEnforced,
        EveryoneMustHaveMod
    }

    public enum VersionStrictness
    {
        None,
        Major,
        Minor,
        Patch
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class NetworkCompatibilityAttribute : Attribute
    {
        public NetworkCompatibilityAttribute(CompatibilityLevel enforceModOnClients, VersionStrictness enforceSameVersion)
        {
            EnforceModOnClients = enforceModOnClients;
            EnforceSameVersion = enforceSameVersion;
        }

        public CompatibilityLevel EnforceModOnClients { get; }
        public VersionStrictness EnforceSameVersion { get; }
    }

    public static class AssetUtils
    {
        /// <summary>
        /// A PNG's width and height are the two big-endian numbers that start at byte 16.
        /// Returns null when there is no such file.
        /// </summary>
        public static Texture2D LoadTexture(string texturePath)
        {
            if (!File.Exists(texturePath))
            {
                return null;
            }

            byte[] png = File.ReadAllBytes(texturePath);
            return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)),
                BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))) { name = Path.GetFileNameWithoutExtension(texturePath) };
        }
    }
}

namespace Jotunn.Configs
{
    public class FermenterConversionConfig
    {
        public string FromItem { get; set; }
        public string ToItem { get; set; }
        public int ProducedItems { get; set; } = 1;
    }
}

namespace Jotunn.Entities
{
    /// <summary>
    /// A new item made as a clone of a game item.
    /// </summary>
    public class CustomItem
    {
        public CustomItem(string name, string basePrefabName)
        {
            ItemPrefab = UnityEngine.Object.Instantiate(ObjectDB.instance.GetItemPrefab(basePrefabName));
            ItemPrefab.name = name;
            ItemDrop = ItemPrefab.GetComponent<ItemDrop>();
        }

        public GameObject ItemPrefab { get; }
        public ItemDrop ItemDrop { get; }
    }

    public class CustomRecipe
    {
        public CustomRecipe(Recipe recipe) => Recipe = recipe;

        public Recipe Recipe { get; }
    }

    public class CustomItemConversion
    {
        public CustomItemConversion(FermenterConversionConfig config) => Config = config;

        public FermenterConversionConfig Config { get; }
    }
}

namespace Jotunn.Managers
{
    public class ItemManager
    {
        private readonly List<CustomItemConversion> _conversions = new();
        private readonly Harmony _harmony = new(Main.ModGuid);

        public static ItemManager Instance { get; } = new();

        /// <summary>
        /// Raised by the game's host once the game's items exist.
        /// </summary>
        public static event Action OnVanillaItemsAvailable;

        public static void InvokeOnVanillaItemsAvailable() => OnVanillaItemsAvailable?.Invoke();

        public bool AddItem(CustomItem customItem)
        {
            ObjectDB.instance.m_items.Add(customItem.ItemPrefab);
            return true;
        }

        public bool AddRecipe(CustomRecipe customRecipe)
        {
            ObjectDB.instance.m_recipes.Add(customRecipe.Recipe);
            return true;
        }

        /// <summary>
        /// Each fermenter that wakes afterwards gets the conversion, when both of its items exist.
        /// </summary>
        public bool AddItemConversion(CustomItemConversion itemConversion)
        {
            if (_conversions.Count == 0)
            {
                _harmony.Patch(AccessTools.Method(typeof(Fermenter), "Awake"),
                    postfix: new HarmonyMethod(typeof(ItemManager), nameof(AddConversions)));
            }

            _conversions.Add(itemConversion);
            return true;
        }

        private static void AddConversions(Fermenter __instance)
        {
            foreach (CustomItemConversion conversion in Instance._conversions)
            {
                var from = ObjectDB.instance.GetItemPrefab(conversion.Config.FromItem)?.GetComponent<ItemDrop>();
                var to = ObjectDB.instance.GetItemPrefab(conversion.Config.ToItem)?.GetComponent<ItemDrop>();
                if (from != null && to != null)
                {
                    __instance.m_conversion.Add(new Fermenter.ItemConversion
                        { m_from = from, m_to = to, m_producedItems = conversion.Config.ProducedItems });
                }
            }
        }
    }
}
