// Stand-in for the BepInEx mod loader: the plugin base class with its Logger and Config, the
// plugin attributes, and the folders that the host sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    public static class Paths
    {
        public static string PluginPath { get; set; }
        public static string ConfigPath { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version)
        {
            GUID = guid;
            Name = name;
            Version = version;
        }

        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public BepInDependency(string dependencyGuid) => DependencyGUID = dependencyGuid;

        public string DependencyGUID { get; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            var info = GetType().GetCustomAttribute<BepInPlugin>();
            Logger = new ManualLogSource(info.Name);
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, info.GUID + ".cfg"));
        }

        protected ManualLogSource Logger { get; }
        public ConfigFile Config { get; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public ManualLogSource(string sourceName) => SourceName = sourceName;

        public string SourceName { get; }

        public void LogInfo(object data) => Log("Info", data);
        public void LogWarning(object data) => Log("Warning", data);

        /// <summary>
        /// Messages go straight to the console here, while a BepInEx log source passes them to its
        /// registered listeners, such as the console and the log file.
        /// </summary>
        private void Log(string level, object data) => Console.WriteLine($"[{level,-7}:{SourceName}] {data}");
    }
}

namespace BepInEx.Configuration
{
    /// <summary>
    /// The plugin's .cfg file: "[Section]" lines, then "Key = Value" lines; '#' starts a comment.
    /// </summary>
    public class ConfigFile
    {
        private readonly Dictionary<(string, string), string> _values = new();

        public ConfigFile(string configPath)
        {
            ConfigFilePath = configPath;
            if (!File.Exists(configPath))
            {
                return;
            }

            string section = "";
            foreach (string rawLine in File.ReadAllLines(configPath))
            {
                string line = rawLine.Trim();
                if (line.StartsWith('[') && line.EndsWith(']'))
                {
                    section = line[1..^1].Trim();
                }
                else if (!line.StartsWith('#') && line.Contains('='))
                {
                    string[] keyValue = line.Split('=', 2);
                    _values[(section, keyValue[0].Trim())] = keyValue[1].Trim();
                }
            }
        }

        public string ConfigFilePath { get; }

        /// <summary>
        /// The description is ignored and nothing is ever written back to the file, whereas BepInEx
        /// records the entry with its description and saves the file.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description = null)
        {
            return new ConfigEntry<T>(_values.TryGetValue((section, key), out string stored)
                ? (T)Convert.ChangeType(stored, typeof(T), CultureInfo.InvariantCulture)
                : defaultValue);
        }
    }

    public class ConfigEntry<T>
    {
        public ConfigEntry(T value) => Value = value;

        public T Value { get; set; }
    }
}
