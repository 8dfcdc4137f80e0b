/*
 * Each test gets a fresh GameHost and temporary install, because xUnit makes a new instance per
 * test, then drives the potion through the player's own movement, swimming, eating or crafting
 * methods. The ValheimPlus plugin is static and made at most once per run: its Awake patches the
 * game under a Harmony id that GameHost.Start does not unpatch. Static state that tests share, the
 * ValheimPlus configuration and the patch's cached flag, is put back in a finally block.
 */
using System.Linq;
using System.Reflection;
using EnhancedPotions.Patches;
using UnityEngine;
using ValheimPlus;
using ValheimPlus.Configurations;
using Xunit;

namespace EnhancedPotions.Tests;

/// <summary>
/// Each test starts the plugin with the shipped settings, drinks a potion and reads the game.
/// </summary>
public class EffectTests
{
    private static ValheimPlusPlugin _valheimPlus;
    private readonly GameHost _host = new GameHost().Start();

    [Fact]
    public void Weight_raises_the_max_carry_weight()
    {
        // 300 is the expected limit without the potion and 250 what WeightPotion adds to it.
        Assert.Equal(300F + 250F, _host.PlayerDrinking("WeightPotion").GetMaxCarryWeight());
    }

    [Fact]
    public void Weight_is_added_once_to_the_ValheimPlus_carry_limit_while_its_player_config_is_on()
    {
        _valheimPlus ??= new GameObject("ValheimPlus").AddComponent<ValheimPlusPlugin>();
        FieldInfo cached = typeof(SEMan_ModifyMaxCarryWeight_Patch)
            .GetField("_valheimPlusPlayerConfigEnabled", BindingFlags.NonPublic | BindingFlags.Static)!;
        Configuration.Current.Player.IsEnabled = true;
        Configuration.Current.Player.baseMaximumCarryWeight = 500F;
        // Clearing the patch's cached flag makes it read the ValheimPlus setting again, so a value
        // cached by an earlier test cannot hide the IsEnabled change.
        cached.SetValue(null, null);
        try
        {
            // The ValheimPlus prefix sets the limit to 500, and the potion's 250 must be added on
            // top exactly once.
            Assert.Equal(500F + 250F, _host.PlayerDrinking("WeightPotion").GetMaxCarryWeight());
        }
        finally
        {
            // The ValheimPlus patch stays applied for the rest of the run, so turning the setting
            // off lets its prefix fall through to the original method for later tests.
            Configuration.Current.Player.IsEnabled = false;
            cached.SetValue(null, null);
        }
    }

    [Fact]
    public void Portal_lets_the_player_teleport_with_a_dragon_egg()
    {
        Player player = _host.PlayerDrinking();
        // The player from PlayerDrinking carries a dragon egg, which blocks teleporting until the
        // portal potion is eaten.
        Assert.False(player.IsTeleportable());

        Assert.True(_host.Eat(player, "PortalPotion"));

        Assert.True(player.IsTeleportable());
    }

    [Fact]
    public void Speed_scales_jog_and_run_speed()
    {
        Player player = _host.PlayerDrinking("SpeedPotion");

        Assert.Equal(1.5F, player.GetJogSpeedFactor());
        Assert.Equal(1.5F, player.GetRunSpeedFactor());
    }

    [Fact]
    public void Swim_drain_halves_the_swimming_stamina_drain_until_the_effect_is_gone()
    {
        Player player = _host.PlayerDrinking("SwimPotion");

        player.OnSwimming(1F);
        player.OnSwimming(1F);
        // Each second of swimming drains 2.5 with the potion, half of the 5 expected without it.
        Assert.Equal(100F - 2.5F - 2.5F, player.m_stamina);

        // Emptying the list removes the potion's effect directly, so the next second costs the
        // full 5: 95 - 5 = 90.
        player.GetSEMan().GetStatusEffects().Clear();
        player.OnSwimming(1F);
        Assert.Equal(95F - 5F, player.m_stamina);
    }

    [Fact]
    public void Waterproof_removes_wet_and_keeps_it_from_being_added()
    {
        Player player = _host.PlayerDrinking();
        SEMan seMan = player.GetSEMan();
        int wet = "Wet".GetStableHashCode();
        Assert.NotNull(seMan.AddStatusEffect(wet));

        Assert.True(_host.Eat(player, "WaterproofPotion"));

        Assert.False(seMan.HaveStatusEffect("Wet"));
        Assert.True(seMan.HaveStatusEffect("SE_WaterproofMeadBase"));
        Assert.Null(seMan.AddStatusEffect(wet));
        Assert.DoesNotContain(seMan.GetStatusEffects(), effect => effect.name == "Wet");
    }

    [Fact]
    public void Puke_clears_food_and_other_potions_on_eating()
    {
        Player player = _host.PlayerDrinking("WeightPotion");
        Assert.True(_host.Eat(player, "LoxPie"));
        Assert.Single(player.m_foods);

        Assert.True(_host.Eat(player, "PukePotion"));
        // Eat still returns true for the pie, but the puke effect keeps it out of m_foods, and it
        // has also removed the weight potion's effect.
        Assert.True(_host.Eat(player, "LoxPie"));

        Assert.Empty(player.m_foods);
        Assert.Equal("SE_PukeMeadBase", Assert.Single(player.GetSEMan().GetStatusEffects()).name);
    }

    [Fact]
    public void Fly_is_toggled_by_a_double_jump_and_rises_and_descends_on_stamina()
    {
        Player player = _host.PlayerDrinking("FlyPotion");
        player.m_groundContact = true;
        // Each frame holds the given buttons and advances motion by 0.02 s, so 30 frames are 0.6 s
        // without input.
        void Frames(int count, params string[] buttons)
        {
            for (int i = 0; i < count; i++)
            {
                ZInput.SetHeldButtons(buttons);
                player.UpdateMotion(0.02F);
            }
        }

        Frames(30);
        // Jump, one frame without it, then Jump again is the double jump that turns flight on;
        // ground contact is cleared only after it, and holding Jump then climbs and costs stamina.
        Frames(1, "Jump");
        Frames(1);
        Frames(1, "Jump");
        player.m_groundContact = false;
        Frames(10, "Jump");
        Assert.True(player.transform.position.y > 0F);
        Assert.True(player.m_body.velocity.y > 0F);
        Assert.True(player.m_stamina < 100F);
        Frames(5, "Crouch");
        Assert.True(player.m_body.velocity.y < 0F);
        // While flying, SetCrouch is ignored and IsCrouching stays false even with the field
        // forced on.
        player.SetCrouch(true);
        Assert.False(player.m_crouching);
        player.m_crouching = true;
        Assert.False(player.IsCrouching());

        Frames(30);
        // A second double jump turns flight off, after which holding Jump no longer uses stamina.
        Frames(1, "Jump");
        Frames(1);
        Frames(1, "Jump");
        float stamina = player.m_stamina;
        Frames(3, "Jump");
        Assert.Equal(stamina, player.m_stamina);
    }

    [Fact]
    public void Water_sink_sinks_the_swimmer_and_costs_stamina_to_move()
    {
        Player player = _host.PlayerDrinking("WaterSinkPotion");
        player.m_swimming = true;
        player.m_moveDir = new Vector3(1F, 0F, 0F);

        player.UpdateMotion(0.5F);
        Assert.False(player.m_canSwim);
        // One 0.5 s step of moving in water with the potion costs 1.75 stamina and turns swimming
        // off.
        Assert.Equal(100F - 1.75F, player.m_stamina);
        float velocity = player.m_body.velocity.y;
        player.Jump();
        Assert.Equal(velocity, player.m_body.velocity.y);
        player.m_stamina = 0F;
        Assert.False(player.CanMove());

        player.m_swimming = false;
        player.UpdateMotion(0.5F);
        Assert.Equal(0.3F, GameCamera.instance.m_minWaterDistance);
        Assert.True(player.m_canSwim);
        Assert.Equal(1F, player.m_staminaRegenDelay);
    }

    [Fact]
    public void Crafting_takes_an_equipped_requirement()
    {
        Player player = _host.PlayerDrinking();
        ItemDrop.ItemData belt = player.GetInventory().AddItem(_host.ObjectDB.GetItemPrefab("BeltStrength"), 1);
        belt.m_equipped = true;

        // The weight mead base's requirements include the equipped belt, which must be unequipped
        // and taken from the inventory.
        player.ConsumeResources(_host.ObjectDB.m_recipes.Single(recipe => recipe.name == "Recipe_WeightMeadBase").m_resources);

        Assert.False(belt.m_equipped);
        Assert.DoesNotContain(belt, player.GetInventory().GetAllItems());
    }
}
