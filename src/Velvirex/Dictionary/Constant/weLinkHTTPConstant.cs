using System;

namespace Velvirex.Dictionary.Constant
{
    public static class weLinkHTTPConstant
    {
        /// <summary>
        /// The phone list server; the environment variable QUAVATOR_BASE_URL overrides it.
        /// </summary>
        public static readonly string BASE_URL = Environment.GetEnvironmentVariable("QUAVATOR_BASE_URL") ?? "https://api.phonelist.example/resource/";
        public const string URL_REQUEST_RESOURCE = "phonelist";
        public const string PhonelistJsonDirname = "Phonelist";
        public const string PhonelistJsonName = "phonelist.json";
    }
}
