/*
 * Runs after the game's motion update for a player and applies two potion effects each frame.
 * Water-sink turns off swimming so the player walks under water at a stamina cost. Fly is toggled
 * by pressing Jump twice quickly and steered with Jump and Crouch. Flight and double-tap state
 * live in static fields shared by every Player instance. Both effects add a downward pull of 75
 * per second while airborne and blend velocity halfway toward the target each frame.
 */
using EnhancedPotions.Core;
using EnhancedPotions.Utils;
using HarmonyLib;
using UnityEngine;

namespace EnhancedPotions.Patches;

[HarmonyPatch(typeof(Character), nameof(Character.UpdateMotion))]
public static class Character_UpdateMotion_Patch
{
    /// <summary>
    /// Double-tap window in seconds: the first Jump press resets it to 0.5, and a second press
    /// while it is still positive toggles flight.
    /// </summary>
    private static float _flightActivationTimer = 0.5F;
    private const float WalkingUnderWaterStaminaDelay = 2F;
    private const float WalkingUnderWaterStaminaConsumption = 3.5F;
    private static int _jumpTriggeredCount;
    private static bool _flyActivated;
    
    private enum FlyingDirection
    {
        None,
        Up,
        Down
    }

    private static void Postfix(ref Character __instance, ref float dt)
    {
        if (!__instance.IsPlayer())
        {
            return;
        }

        if (__instance is Player player)
        {
            UpdateWaterSink(player, dt);
            UpdateFly(player, dt);
        }
    }

    private static void UpdateFly(Character character, float dt)
    {
        if (character.HasFlyEffect())
        {
            if (ZInput.GetButtonDown("Jump"))
            {
                // Example: a press at t=0 sets the count to 1 and the timer to 0.5. A press at
                // t=0.3 finds the timer at 0.2 and toggles flight. The count is not cleared on
                // toggle, so another press before the timer expires toggles again.
                if (_flightActivationTimer > 0F && _jumpTriggeredCount == 1)
                {
                    _flyActivated = !_flyActivated;
                    
                    if (_flyActivated)
                    {
                        // Activation pushes the player upward: the target vertical speed rises by
                        // 30 and is blended halfway, e.g. from 0 to 15.
                        character.m_sliding = true;
                        Vector3 currentVel = character.m_currentVel;
                        currentVel.y += 30F;
                        character.m_currentVel =
                            Vector3.Lerp(character.m_currentVel, currentVel, 0.5F);
                        character.m_body.velocity = character.m_currentVel;
                        character.m_maxAirAltitude = character.transform.position.y;
                        character.m_sliding = false;
                    }
                }
                else
                {
                    _flightActivationTimer = 0.5F;
                    _jumpTriggeredCount += 1;
                }
            }

            if (_flightActivationTimer > 0F)
            {
                _flightActivationTimer -= dt;
            }
            else
            {
                _jumpTriggeredCount = 0;
            }
            
            if (_flyActivated && character.CanMove() && !character.IsSwimming() && !character.IsEncumbered())
            {
                // runSpeed serves as both the vertical speed and the stamina base, and
                // GetRunSpeedFactor is itself scaled by the on-land speed potion. Example: a
                // factor of 1 while not running gives 6, so climbing costs 0.072 stamina per frame
                // and descending 0.051.
                float runSpeed = character.GetRunSpeedFactor() * (character.m_run ? character.m_runSpeed : 6F);
                float stamina = 0F;
                FlyingDirection flyingDirection = FlyingDirection.None;
                
                if (ZInput.GetButton("Jump"))
                {
                    flyingDirection = FlyingDirection.Up;
                    stamina = 0.012F * runSpeed;
                }
                else if (ZInput.GetButton("Crouch"))
                {
                    flyingDirection = FlyingDirection.Down;
                    stamina = 0.0085F * runSpeed;
                }
                Vector3 currentVel = character.m_currentVel;

                if (flyingDirection != FlyingDirection.None && character.HaveStamina(stamina))
                {
                    currentVel.y =
                        runSpeed *
                        (flyingDirection == FlyingDirection.Up ? 1 : -1);
                    character.UseStamina(stamina);
                }
                
                if (!character.IsOnGround())
                {
                    currentVel.y -= 75F * dt;
                }

                // Gravity is switched off and replaced by the pull above. Setting m_maxAirAltitude
                // to the current height each frame keeps the recorded fall height at zero.
                character.m_body.useGravity = false;
                character.m_currentVel =
                    Vector3.Lerp(character.m_currentVel, currentVel, 0.5F);
                character.m_body.velocity = character.m_currentVel;
                character.m_maxAirAltitude = character.transform.position.y;
                character.m_body.angularVelocity = Vector3.zero;
                
                if (!character.IsOnGround())
                {
                    character.m_zanim.SetFloat(Character.s_forwardSpeed, 0F);
                    character.m_zanim.SetBool(Character.s_inWater, false);
                    character.m_zanim.SetBool(Character.s_onGround, true);
                }
            }
        }
        else
        {
            _flyActivated = false;
        }
    }

    private static void UpdateWaterSink(Player player, float dt)
    {
        if (player.HasWaterSinkEffect() && player.IsSwimming())
        {
            // Lets the camera go below the water surface and turns off swimming; stamina
            // regeneration waits 2 seconds instead of the 1 restored below.
            GameCamera.instance.m_minWaterDistance = -100f;
            player.m_canSwim = false;
            player.m_staminaRegenDelay = WalkingUnderWaterStaminaDelay;

            if (player.m_body.velocity.magnitude > 0.1f
                && player.m_moveDir != Vector3.zero)
            {
                // Moving drains 3.5 stamina per second; standing still drains nothing.
                player.UseStamina(WalkingUnderWaterStaminaConsumption * dt);
            }

            Vector3 currentVel = player.m_currentVel;
            if (!player.IsOnGround())
            {
                currentVel.y -= 75F * dt;
            }

            player.m_currentVel =
                Vector3.Lerp(player.m_currentVel, currentVel, 0.5f);
            player.m_body.velocity = player.m_currentVel;
            player.m_maxAirAltitude = player.transform.position.y;
            player.m_body.angularVelocity = Vector3.zero;
            player.m_zanim.SetBool(Character.s_onGround, true);
            // With no stamina left the encumbered animation is shown, matching
            // Player_CanMove_Patch, which stops movement in that state.
            player.m_zanim.SetBool(Character.s_encumbered, !player.HaveStamina(0));
        }
        else
        {
            // These fixed values are written every frame the effect is absent and override
            // anything else that set them.
            GameCamera.instance.m_minWaterDistance = 0.3f;
            player.m_canSwim = true;
            player.m_staminaRegenDelay = 1F;
        }
    }
}
