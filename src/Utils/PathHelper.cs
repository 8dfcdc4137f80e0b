/*
 * Finds the plugin and asset directories lazily, once, and shares them through a single instance.
 * If a packaged folder exists under the BepInEx plugin path, it holds both plugin files and
 * assets. Otherwise assets sit in an Assets subfolder of the EnhancedPotions folder.
 */
using System.IO;
using BepInEx;

namespace EnhancedPotions.Utils;

public class PathHelper
{
    private const string PluginDirectoryName = "EnhancedPotions";
    private readonly string _pluginPath;
    private readonly string _assetPath;
    private static PathHelper _instance;

    private PathHelper() 
    {
        var thunderstorePath = Path.Combine(Paths.PluginPath, "callevan-EnhancedPotions");

        if (Directory.Exists(thunderstorePath))
        {
            _pluginPath = thunderstorePath;
            _assetPath = _pluginPath;
            return;
        }

        _pluginPath = Path.Combine(Paths.PluginPath, PluginDirectoryName);
        _assetPath = Path.Combine(_pluginPath, "Assets");
    }

    public static PathHelper GetInstance()
    {
        return _instance ??= new PathHelper();
    }
    
    public string GetPluginPath() => _pluginPath;
    public string GetAssetsPath() => _assetPath;
}
