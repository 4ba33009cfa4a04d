using Microsoft.Win32;

namespace Velvirex.Helper
{
    public static class RegistryUtil
    {
        /// <summary>
        /// Reads a string value under HKEY_LOCAL_MACHINE, or returns defaultValue when the key or
        /// value is missing.
        /// </summary>
        public static string ReadByLocalMachine(string key, string name, string defaultValue)
        {
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(key))
            {
                return registryKey?.GetValue(name) as string ?? defaultValue;
            }
        }
    }
}
