/*
 * Loads "<prefabName>-sprite.png" from the assets directory and wraps the whole texture in a
 * sprite pivoted at its bottom-left corner.
 */
using System.IO;
using Jotunn.Utils;

namespace EnhancedPotions.Utils;

internal static class PrefabUtils
{
    internal static UnityEngine.Sprite GetSprite(string prefabName)
    {
        var texture = AssetUtils.LoadTexture(
            Path.Combine(PathHelper.GetInstance().GetAssetsPath(), $"{prefabName}-sprite.png"));
        return UnityEngine.Sprite.Create(texture,
            new UnityEngine.Rect(0, 0, texture.width, texture.height),
            UnityEngine.Vector2.zero);
    }
}
