/*
 * Adds mead-to-potion conversions to each fermenter as it wakes. AddConversion registers
 * conversions by prefab name, the first Prefix call resolves them to ItemDrop components and
 * caches them, and every Prefix call appends the cached conversions to that fermenter's own list.
 */
using System.Collections.Generic;
using System.Linq;
using EnhancedPotions.Core;
using HarmonyLib;

namespace EnhancedPotions.Patches
{
	[HarmonyPatch(typeof(Fermenter), "Awake")]
	public static class Fermenter_Awake_Patch {
		private static readonly List<Fermenter.ItemConversion> BuiltConversions = new List<Fermenter.ItemConversion>();
		private static readonly List<SimpleItemConversion> Conversions = new List<SimpleItemConversion>();

		private class SimpleItemConversion {
			public string PrefabNameFrom { get; }
			public string PrefabNameTo { get; }
			public int Quantity { get; }

			public SimpleItemConversion(string prefabNameFrom, string prefabNameTo, int quantity) {
				PrefabNameFrom = prefabNameFrom;
				PrefabNameTo = prefabNameTo;
				Quantity = quantity;
			}
		}

		private static void Prefix(ref Fermenter __instance) {
			// ObjectDB is consulted only while the cache is empty, so later fermenters reuse the
			// same ItemConversion objects.
			if (!BuiltConversions.Any()) {
				for (int i = 0; i < Conversions.Count; i++) {
					SimpleItemConversion conversion = Conversions[i];
					BuiltConversions.Add(new Fermenter.ItemConversion {
						m_from = ObjectDB.instance.GetItemPrefab(conversion.PrefabNameFrom).GetComponent<ItemDrop>(),
						m_to = ObjectDB.instance.GetItemPrefab(conversion.PrefabNameTo).GetComponent<ItemDrop>(),
						m_producedItems = conversion.Quantity
					});
				}
			}

			// As a prefix, this runs before the fermenter's own Awake body.
			__instance.m_conversion.AddRange(BuiltConversions);
		}

		/// <summary>
		/// Stores names only; prefab lookup is deferred until Prefix runs.
		/// </summary>
		public static void AddConversion(PotionConfig potionConfig) {
			Conversions.Add(new SimpleItemConversion(potionConfig.MeadPrefabName, potionConfig.PotionPrefabName, potionConfig.PotionOutputQuantity));
		}
	}
}
