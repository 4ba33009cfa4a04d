namespace Velvirex.Dictionary.Constant
{
    public static class RegistryConstant
    {
        /// <summary>
        /// The PCConnection app's key under HKEY_LOCAL_MACHINE.
        /// </summary>
        public const string REGISTRY_APP_DATA = "SOFTWARE\\Velvirex\\PCConnection";
        /// <summary>
        /// The value under REGISTRY_APP_DATA that holds the path of PCConnection's exe.
        /// </summary>
        public const string REGISTRY_APP_START = "AppStart";
    }
}
