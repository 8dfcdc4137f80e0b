// The start: does the mod loader's and the game's part, then prints what the mod put into the game.
// Arguments: [BepInEx folder] [potion prefab name]. The folder defaults to the manual install that
// the build lays out beside this program. With a potion, a player carrying a dragon egg drinks it.
using System;
using System.IO;
using System.Linq;
using BepInEx;
using Jotunn.Managers;
using UnityEngine;

string bepInExPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "BepInEx");
Paths.PluginPath = Path.Combine(bepInExPath, "plugins");
Paths.ConfigPath = Path.Combine(bepInExPath, "config");

ObjectDB objectDB = new GameObject("ObjectDB").AddComponent<ObjectDB>();
new GameObject("GameCamera").AddComponent<GameCamera>();
int gameItems = objectDB.m_items.Count;
int gameRecipes = objectDB.m_recipes.Count;
new GameObject("BepInEx_Manager").AddComponent<EnhancedPotions.EnhancedPotions>();
ItemManager.InvokeOnVanillaItemsAvailable();
Fermenter fermenter = new GameObject("fermenter").AddComponent<Fermenter>();

Console.WriteLine("Items:");
foreach (GameObject item in objectDB.m_items.Skip(gameItems))
{
    Console.WriteLine($"  {item.name}: {item.GetComponent<ItemDrop>().m_itemData.m_shared.m_name}");
}

Console.WriteLine("Cauldron recipes:");
foreach (Recipe recipe in objectDB.m_recipes.Skip(gameRecipes))
{
    string requirements = string.Join(", ", recipe.m_resources.Select(r => $"{r.m_amount} x {r.m_resItem.name}"));
    Console.WriteLine($"  {recipe.m_craftingStation.m_name}: {requirements} -> {recipe.m_amount} x {recipe.m_item.name}");
}

Console.WriteLine("Fermenter conversions:");
foreach (Fermenter.ItemConversion conversion in fermenter.m_conversion)
{
    Console.WriteLine($"  {conversion.m_from.name} -> {conversion.m_producedItems} x {conversion.m_to.name}");
}

if (args.Length < 2)
{
    return 0;
}

GameObject potionPrefab = objectDB.GetItemPrefab(args[1]);
if (potionPrefab == null)
{
    Console.WriteLine($"No item {args[1]} in the game.");
    return 1;
}

Player player = new GameObject("Player").AddComponent<Player>();
player.GetInventory().AddItem(objectDB.GetItemPrefab("DragonEgg"), 1);
player.ConsumeItem(player.GetInventory(), player.GetInventory().AddItem(potionPrefab, 1));
Console.WriteLine($"After drinking {args[1]}:");
foreach (StatusEffect statusEffect in player.GetSEMan().GetStatusEffects())
{
    Console.WriteLine($"  status effect: {statusEffect.m_name} ({statusEffect.m_tooltip}, {statusEffect.m_ttl} s)");
}

Console.WriteLine($"  max carry weight: {player.GetMaxCarryWeight()}");
Console.WriteLine($"  can teleport with a dragon egg: {player.IsTeleportable()}");
Console.WriteLine($"  jog speed factor: {player.GetJogSpeedFactor()}, run speed factor: {player.GetRunSpeedFactor()}");
return 0;
