/*
 * Loads and saves the plugin's XML configuration. Load prefers the file in the front-office
 * configs directory. If that file is absent, it falls back to a base file beside the plugin
 * assembly, then to the built-in default. In both fallback cases it writes the result into the
 * configs directory, so later loads read that file.
 */
using System.IO;
using System.Reflection;
using UniversalCommunicatorClientLibrary.Models;
using UniversalCommunicatorPlugin.App.Extensions;

namespace UniversalCommunicatorPlugin.App.Helpers
{
    public static class UniversalCommunicatorConfigHelper
    {
        private const string BaseConfigFileName = "base.universalcommunicator_config.xml";
        private const string ConfigFileName = "universalcommunicator_config.xml";
        public static UniversalCommutatorConfig Load()
        {
            var configPath = Path.Combine(PluginContext.IntegrationService.GetConfigsDirectoryPath(), ConfigFileName);
            var result = UniversalCommutatorConfig.Default;
            if (File.Exists(configPath))
            {
                // An existing configs-directory file is returned as read, without being rewritten.
                return File.ReadAllText(configPath).FromXml<UniversalCommutatorConfig>();
            }
            configPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), BaseConfigFileName);
            if (File.Exists(configPath))
            {
                result =  File.ReadAllText(configPath).FromXml<UniversalCommutatorConfig>();
                Save(result);
                return result;
            }
            Save(result);
            return result;
        }

        public static void Save(UniversalCommutatorConfig config)
        {
            var configPath = Path.Combine(PluginContext.IntegrationService.GetConfigsDirectoryPath(), ConfigFileName);
            var xml = config.ToXml();
            // Each save overwrites the whole configs-directory file with the serialized config.
            File.WriteAllText(configPath, xml); 
        }
    }
}
