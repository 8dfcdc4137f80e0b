// Stand-in for the game's characters: stamina, ground and water state, a rigidbody, an animator,
// the player's speed factors, swimming, crouching, eating and crafting. The methods that the mod
// patches are declared on the type its patches name and are never inlined, so patches apply.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Character : MonoBehaviour
{
    public static readonly int s_forwardSpeed = "forward_speed".GetStableHashCode();
    public static readonly int s_inWater = "inWater".GetStableHashCode();
    public static readonly int s_onGround = "onGround".GetStableHashCode();
    public static readonly int s_encumbered = "encumbered".GetStableHashCode();

    public Rigidbody m_body = new();
    public ZSyncAnimation m_zanim = new();
    public SEMan m_seman = new();
    public Vector3 m_currentVel;
    public Vector3 m_moveDir;
    public bool m_groundContact;
    public bool m_swimming;
    public bool m_canSwim = true;
    public bool m_sliding;
    public bool m_run;
    public float m_runSpeed = 7F;
    public float m_jumpForce = 8F;
    public float m_maxAirAltitude;

    public SEMan GetSEMan() => m_seman;
    public bool IsPlayer() => this is Player;
    public bool IsOnGround() => m_groundContact;
    public bool IsSwimming() => m_swimming;
    public virtual bool CanMove() => true;
    public virtual bool IsEncumbered() => false;
    public virtual float GetRunSpeedFactor() => 1F;
    public virtual bool HaveStamina(float amount = 0F) => true;

    public virtual void UseStamina(float stamina)
    {
    }

    /// <summary>
    /// Here a jump needs only ground contact or swimming and costs no stamina, whereas the game's
    /// jump uses stamina.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Jump()
    {
        if (IsOnGround() || IsSwimming())
        {
            m_body.velocity.y = m_jumpForce;
            m_currentVel = m_body.velocity;
        }
    }

    /// <summary>
    /// One frame of motion: gravity while airborne, then the body moves by its velocity.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateMotion(float dt)
    {
        // Only gravity and straight-line movement happen here; the game's motion update also
        // steers walking, swimming and flying.
        if (m_body.useGravity && !IsOnGround())
        {
            m_body.velocity.y -= 9.81F * dt;
        }

        transform.position += m_body.velocity * dt;
    }
}

public class Humanoid : Character
{
    public Inventory m_inventory = new();

    public Inventory GetInventory() => m_inventory;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsTeleportable() => m_inventory.IsTeleportable();

    public void UnequipItem(ItemDrop.ItemData item) => item.m_equipped = false;
}

public class Player : Humanoid
{
    public float m_maxCarryWeight = 300F;
    public float m_stamina = 100F;
    public float m_staminaRegenDelay = 1F;
    public float m_swimStaminaDrainMinSkill = 5F;
    public float m_swimStaminaDrainMaxSkill = 2F;
    public float m_swimSkill;
    public float m_jogSpeedFactor = 1F;
    public float m_runSpeedFactor = 1F;
    public bool m_crouching;
    public List<ItemDrop.ItemData> m_foods = new();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool CanMove() => base.CanMove();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public float GetJogSpeedFactor() => m_jogSpeedFactor;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override float GetRunSpeedFactor() => m_runSpeedFactor;

    public override bool HaveStamina(float amount = 0F) => m_stamina > amount;
    public override void UseStamina(float stamina) => m_stamina = Math.Max(0F, m_stamina - stamina);
    public override bool IsEncumbered() => m_inventory.GetTotalWeight() > GetMaxCarryWeight();

    public float GetMaxCarryWeight()
    {
        float limit = m_maxCarryWeight;
        m_seman.ModifyMaxCarryWeight(m_maxCarryWeight, ref limit);
        return limit;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetCrouch(bool crouch) => m_crouching = crouch;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsCrouching() => m_crouching;

    /// <summary>
    /// Swimming drains stamina at a rate between the unskilled and the fully skilled drain.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnSwimming(float dt)
    {
        float drain = m_swimStaminaDrainMinSkill + (m_swimStaminaDrainMaxSkill - m_swimStaminaDrainMinSkill) * m_swimSkill;
        UseStamina(drain * dt);
    }

    /// <summary>
    /// Any consumable is taken here without the game's check of whether the player can consume it,
    /// such as when every food slot is full.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool ConsumeItem(Inventory inventory, ItemDrop.ItemData item)
    {
        if (item.m_shared.m_itemType != ItemDrop.ItemData.ItemType.Consumable)
        {
            return false;
        }

        if (item.m_shared.m_food > 0F)
        {
            m_foods.Add(item);
        }

        if (item.m_shared.m_consumeStatusEffect != null)
        {
            m_seman.AddStatusEffect(item.m_shared.m_consumeStatusEffect, true);
        }

        inventory.RemoveItem(item, 1);
        return true;
    }

    public void ClearFood() => m_foods.Clear();

    /// <summary>
    /// Crafting takes each requirement's amount of the unequipped items of that name.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ConsumeResources(Piece.Requirement[] requirements)
    {
        foreach (Piece.Requirement requirement in requirements)
        {
            string name = requirement.m_resItem.m_itemData.m_shared.m_name;
            int amount = requirement.m_amount;
            foreach (ItemDrop.ItemData item in m_inventory.GetAllItems()
                         .Where(item => !item.m_equipped && item.m_shared.m_name == name).ToList())
            {
                int taken = Math.Min(amount, item.m_stack);
                m_inventory.RemoveItem(item, taken);
                amount -= taken;
            }
        }
    }
}
