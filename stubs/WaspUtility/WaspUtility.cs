// Stand-in for the maker's utility library (Wasp.Utility), which isn't here: the registry
// reading and the common application data folder that the converter calls.
using System;
using System.IO;
using Microsoft.Win32;

namespace Wasp.Utility
{
    public static class WaspRegistry
    {
        public static string BaseProductKey { get; set; }

        /// <summary>
        /// Reads valueName under HKEY_LOCAL_MACHINE\ + BaseProductKey + product; the default when
        /// the key or the value is missing.
        /// </summary>
        public static string GetRegistryValueAsString(string product, string valueName, string defaultValue)
        {
            object value = Registry.GetValue("HKEY_LOCAL_MACHINE\\" + BaseProductKey + product, valueName, defaultValue);
            return value == null ? defaultValue : value.ToString();
        }
    }

    public static class WaspHelpers
    {
        /// <summary>
        /// The product's folder under the common application data folder, created when missing,
        /// ending in a directory separator.
        /// </summary>
        public static string GetCommonAppDataPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                       "Wasp Technologies", "Wasp Labeler V7");
            Directory.CreateDirectory(path);
            return path + Path.DirectorySeparatorChar;
        }
    }
}
