// Stand-in for the ValheimPlus mod: its player configuration and, while that is enabled, its own
// max carry weight in place of the sum of the status effects.
using BepInEx;
using HarmonyLib;

namespace ValheimPlus
{
    [BepInPlugin("valheim.plus", "ValheimPlus", "0.9.9")]
    public class ValheimPlusPlugin : BaseUnityPlugin
    {
        private void Awake() => new Harmony("valheim.plus").PatchAll(typeof(ValheimPlusPlugin).Assembly);
    }

    [HarmonyPatch(typeof(SEMan), nameof(SEMan.ModifyMaxCarryWeight))]
    public static class ModifyMaxCarryWeightPatch
    {
        private static bool Prefix(ref float limit)
        {
            if (!Configurations.Configuration.Current.Player.IsEnabled)
            {
                return true;
            }

            limit = Configurations.Configuration.Current.Player.baseMaximumCarryWeight;
            return false;
        }
    }
}

namespace ValheimPlus.Configurations
{
    public class Configuration
    {
        public static Configuration Current { get; set; } = new();

        public PlayerConfiguration Player { get; set; } = new();
    }

    public class PlayerConfiguration
    {
        public bool IsEnabled;
        public float baseMaximumCarryWeight = 300F;
    }
}
