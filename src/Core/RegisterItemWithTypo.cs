/*
 * Registers a misspelled mead base item by cloning the "MeadBaseTasty" prefab under the typo name,
 * then adds a fermenter conversion from it to "WeightPotion". RegisterPrefab creates the prefab
 * that RegisterItem later registers and uses as fermenter input, all under the same name.
 */
using EnhancedPotions.Patches;
using EnhancedPotions.Utils;
using JotunnLib.Entities;
using JotunnLib.Managers;
using System;

namespace EnhancedPotions.Core
{
	[Obsolete("Item created with a typo. Will be removed in a future update.")]
	internal static class RegisterItemWithTypo
	{
		/// <summary>
		/// The misspelled name is kept as the one key shared by prefab registration, item
		/// registration and the fermenter input.
		/// </summary>
		private const string PrefabNameFrom = "WeigthMeadBase";

		public static void RegisterPrefab()
		{
			PrefabManager.Instance.RegisterPrefab(new WeightMeadBasePrefabTypo(PrefabNameFrom, "Megingjord's concentrate"));
		}

		public static void RegisterItem()
		{
			ObjectManager.Instance.RegisterItem(PrefabNameFrom);

			// Add conversion for this old mead base
			Fermenter_Awake_Patch.AddConversion(new PotionConfig(
				true,
				PrefabNameFrom,
				"WeightPotion",
				null,
				new string[0],
				1,
				5,
				0,
				"Increased max carry weight",
				"Gives the drinker a god's strength for a moment",
				null,
				$"{PotionEffects.Weight}:250".GetCommaSeparatedValues()
			));
		}

		private class WeightMeadBasePrefabTypo : PrefabConfig
		{
			private string ItemName { get; set; }

			public WeightMeadBasePrefabTypo(string prefabName, string itemName) : base(prefabName, "MeadBaseTasty")
			{
				ItemName = itemName;
			}

			public override void Register()
			{
				var itemDrop = Prefab.GetComponent<ItemDrop>();
				itemDrop.m_itemData.m_shared.m_itemType = ItemDrop.ItemData.ItemType.Material;
				// Drops spawn this clone instead of the source mead base it was copied from.
				itemDrop.m_itemData.m_dropPrefab = Prefab;
				itemDrop.m_itemData.m_shared.m_weight = 5.0f;
				itemDrop.m_itemData.m_shared.m_maxStackSize = 1;
				// The icon comes from the correctly spelled sprite name.
				itemDrop.m_itemData.m_shared.m_icons[0] = PrefabUtils.GetSprite("WeightMeadBase");

				// With the registered name this yields "Mead base: Megingjord's concentrate.".
				itemDrop.m_itemData.m_shared.m_name = "Mead base: " + ItemName + ".";
				itemDrop.m_itemData.m_shared.m_description = "Needs to be fermented!";
			}
		}
	}
}
