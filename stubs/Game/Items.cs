// Stand-in for the game's items, inventory, item database, recipes and fermenter. The item
// database holds the few game items that the shipped settings name, and the Wet effect.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new();

    /// <summary>
    /// A cloned item prefab gets item data and shared item data of its own.
    /// </summary>
    protected override UnityEngine.Object Clone()
    {
        var clone = (ItemDrop)base.Clone();
        clone.m_itemData = m_itemData.Clone();
        clone.m_itemData.m_shared = m_itemData.m_shared.Clone();
        return clone;
    }

    public class ItemData
    {
        public SharedData m_shared = new();
        public int m_stack = 1;
        public bool m_equipped;
        public GameObject m_dropPrefab;

        /// <summary>
        /// Items of one prefab share their shared data.
        /// </summary>
        public ItemData Clone() => (ItemData)MemberwiseClone();

        public enum ItemType
        {
            None,
            Material,
            Consumable,
            Utility
        }

        public class SharedData
        {
            public string m_name;
            public string m_description;
            public ItemType m_itemType;
            public float m_weight = 1F;
            public int m_maxStackSize = 1;
            public Sprite[] m_icons = new Sprite[1];
            public bool m_teleportable = true;
            public float m_food;
            public StatusEffect m_consumeStatusEffect;

            public SharedData Clone()
            {
                var clone = (SharedData)MemberwiseClone();
                clone.m_icons = (Sprite[])m_icons.Clone();
                return clone;
            }
        }
    }
}

public class Inventory
{
    private readonly List<ItemDrop.ItemData> m_inventory = new();

    public List<ItemDrop.ItemData> GetAllItems() => m_inventory;

    /// <summary>
    /// Each call appends a new entry holding the whole amount, whereas the game's inventory first
    /// fills existing stacks and then free grid slots.
    /// </summary>
    public ItemDrop.ItemData AddItem(GameObject prefab, int amount)
    {
        ItemDrop.ItemData item = prefab.GetComponent<ItemDrop>().m_itemData.Clone();
        item.m_stack = amount;
        item.m_dropPrefab = prefab;
        m_inventory.Add(item);
        return item;
    }

    public void RemoveItem(ItemDrop.ItemData item, int amount)
    {
        item.m_stack -= amount;
        if (item.m_stack <= 0)
        {
            m_inventory.Remove(item);
        }
    }

    public bool IsTeleportable() => m_inventory.All(item => item.m_shared.m_teleportable);
    public float GetTotalWeight() => m_inventory.Sum(item => item.m_shared.m_weight * item.m_stack);
}

public class Piece : MonoBehaviour
{
    public class Requirement
    {
        public ItemDrop m_resItem;
        public int m_amount = 1;
    }
}

public class CraftingStation : MonoBehaviour
{
    public string m_name;
}

public class Recipe : ScriptableObject
{
    public ItemDrop m_item;
    public int m_amount = 1;
    public CraftingStation m_craftingStation;
    public Piece.Requirement[] m_resources = Array.Empty<Piece.Requirement>();
}

public class Fermenter : MonoBehaviour
{
    public List<ItemConversion> m_conversion = new();

    /// <summary>
    /// Awake does nothing here, whereas the game's fermenter sets itself up in it.
    /// </summary>
    private void Awake()
    {
    }

    public class ItemConversion
    {
        public ItemDrop m_from;
        public ItemDrop m_to;
        public int m_producedItems = 4;
    }
}

public class ObjectDB : MonoBehaviour
{
    public static ObjectDB instance;
    public List<GameObject> m_items = new();
    public List<Recipe> m_recipes = new();
    public List<StatusEffect> m_StatusEffects = new();

    private void Awake()
    {
        instance = this;
        var wet = ScriptableObject.CreateInstance<SE_Stats>();
        wet.name = "Wet";
        wet.m_name = "Wet";
        m_StatusEffects.Add(wet);

        AddItem("MeadBaseTasty", "Mead base: Tasty", ItemDrop.ItemData.ItemType.Material);
        AddItem("MeadTasty", "Tasty mead", ItemDrop.ItemData.ItemType.Consumable);
        AddItem("LoxPie", "Lox meat pie", ItemDrop.ItemData.ItemType.Consumable).m_food = 75F;
        AddItem("BeltStrength", "Megingjord", ItemDrop.ItemData.ItemType.Utility);
        AddItem("DragonEgg", "Dragon egg", ItemDrop.ItemData.ItemType.Material, 200F).m_teleportable = false;
        foreach (string material in new[] { "TrophyFrostTroll", "GreydwarfEye", "SurtlingCore", "Needle", "Feathers", "Honey" })
        {
            AddItem(material, material, ItemDrop.ItemData.ItemType.Material);
        }

        var cauldron = new GameObject("piece_cauldron").AddComponent<CraftingStation>();
        cauldron.m_name = "Cauldron";
        var meadBaseRecipe = ScriptableObject.CreateInstance<Recipe>();
        meadBaseRecipe.name = "Recipe_MeadBaseTasty";
        meadBaseRecipe.m_item = GetItemPrefab("MeadBaseTasty").GetComponent<ItemDrop>();
        meadBaseRecipe.m_craftingStation = cauldron;
        m_recipes.Add(meadBaseRecipe);
    }

    private ItemDrop.ItemData.SharedData AddItem(string prefabName, string name, ItemDrop.ItemData.ItemType type,
        float weight = 1F)
    {
        var itemDrop = new GameObject(prefabName).AddComponent<ItemDrop>();
        ItemDrop.ItemData.SharedData shared = itemDrop.m_itemData.m_shared;
        shared.m_name = name;
        shared.m_itemType = type;
        shared.m_weight = weight;
        itemDrop.m_itemData.m_dropPrefab = itemDrop.gameObject;
        m_items.Add(itemDrop.gameObject);
        return shared;
    }

    public GameObject GetItemPrefab(string name) => m_items.FirstOrDefault(item => item.name == name);

    public StatusEffect GetStatusEffect(int nameHash) =>
        m_StatusEffects.FirstOrDefault(statusEffect => statusEffect.NameHash() == nameHash);
}
