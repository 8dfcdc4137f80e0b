// Stand-in for the game's status effects, input, camera, animator and stable string hash.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public class StatusEffect : ScriptableObject
{
    public string m_name;
    public string m_tooltip;
    public string m_startMessage;
    public Sprite m_icon;
    public float m_ttl;

    public int NameHash() => name.GetStableHashCode();

    public virtual void ModifyMaxCarryWeight(float baseLimit, ref float limit)
    {
    }
}

public class SE_Stats : StatusEffect
{
    public float m_addMaxCarryWeight;

    public override void ModifyMaxCarryWeight(float baseLimit, ref float limit) => limit += m_addMaxCarryWeight;
}

public class SEMan
{
    private readonly List<StatusEffect> m_statusEffects = new();

    public List<StatusEffect> GetStatusEffects() => m_statusEffects;

    /// <summary>
    /// An effect of a name that is already active is not added again.
    /// </summary>
    public StatusEffect AddStatusEffect(StatusEffect statusEffect, bool resetTime = false, int itemLevel = 0,
        float skillLevel = 0F)
    {
        // An active effect of the same name is returned as it is and resetTime is ignored, whereas
        // the game restarts that effect's time when asked and adds a clone of a new effect rather
        // than the instance passed in.
        StatusEffect active = m_statusEffects.FirstOrDefault(effect => effect.NameHash() == statusEffect.NameHash());
        if (active != null)
        {
            return active;
        }

        m_statusEffects.Add(statusEffect);
        return statusEffect;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public StatusEffect AddStatusEffect(int nameHash, bool resetTime = false, int itemLevel = 0, float skillLevel = 0F)
    {
        StatusEffect statusEffect = ObjectDB.instance.GetStatusEffect(nameHash);
        return statusEffect == null ? null : AddStatusEffect(statusEffect, resetTime, itemLevel, skillLevel);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HaveStatusEffect(string name) =>
        m_statusEffects.Any(effect => effect.NameHash() == name.GetStableHashCode());

    public void RemoveStatusEffect(StatusEffect statusEffect, bool quiet = false) => m_statusEffects.Remove(statusEffect);

    public void RemoveStatusEffect(int nameHash, bool quiet = false) =>
        m_statusEffects.RemoveAll(effect => effect.NameHash() == nameHash);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ModifyMaxCarryWeight(float baseLimit, ref float limit)
    {
        foreach (StatusEffect statusEffect in m_statusEffects)
        {
            statusEffect.ModifyMaxCarryWeight(baseLimit, ref limit);
        }
    }
}

/// <summary>
/// The host tells which buttons are held each frame; a button is down on the frame it is first held.
/// </summary>
public static class ZInput
{
    private static HashSet<string> s_held = new();
    private static HashSet<string> s_down = new();

    /// <summary>
    /// Buttons come only from this call, whereas the game's ZInput reads the keyboard, mouse and
    /// gamepad.
    /// </summary>
    public static void SetHeldButtons(params string[] buttons)
    {
        s_down = buttons.Except(s_held).ToHashSet();
        s_held = buttons.ToHashSet();
    }

    public static bool GetButton(string name) => s_held.Contains(name);
    public static bool GetButtonDown(string name) => s_down.Contains(name);
}

public class GameCamera : MonoBehaviour
{
    public static GameCamera instance;
    public float m_minWaterDistance = 0.3F;

    private void Awake() => instance = this;
}

public class ZSyncAnimation
{
    public readonly Dictionary<int, object> m_values = new();

    public void SetFloat(int hash, float value) => m_values[hash] = value;
    public void SetBool(int hash, bool value) => m_values[hash] = value;
}

public static class StringExtensionMethods
{
    /// <summary>
    /// A hash that stays the same across runs and machines (FNV-1a).
    /// </summary>
    public static int GetStableHashCode(this string str)
    {
        uint hash = 2166136261;
        foreach (char c in str)
        {
            hash = unchecked((hash ^ c) * 16777619);
        }

        return unchecked((int)hash);
    }
}
