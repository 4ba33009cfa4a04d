/*
 * Fetches a phone list and keeps it on disk: PhoneListGet returns the server's text, ToObject
 * turns it into a typed object, and GetJsonFile and WriteJsonFile read and replace a JSON file.
 * The methods share no state.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Velvirex.Helper
{
    public static class Helper
    {
        public static class weLinkHTTPClinet
        {
            /// <summary>
            /// GETs url with the pairs as its query string; returns the body, or "" when the
            /// request fails.
            /// </summary>
            public static string PhoneListGet(string url, Dictionary<string, string> keyValuePairs)
            {
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Encoding = Encoding.UTF8;
                        // Each pair becomes one query parameter, so {"v","3"} sends url?v=3.
                        foreach (KeyValuePair<string, string> pair in keyValuePairs)
                        {
                            client.QueryString.Add(pair.Key, pair.Value);
                        }
                        return client.DownloadString(url);
                    }
                }
                catch (WebException)
                {
                    return "";
                }
            }

            /// <summary>
            /// Parses json into T, or returns null when the text does not parse.
            /// </summary>
            public static T ToObject<T>(string json) where T : class
            {
                try
                {
                    // Json.NET gives null for an empty string, so PhoneListGet's failure result
                    // ends as null here too.
                    return JsonConvert.DeserializeObject<T>(json);
                }
                catch (JsonException)
                {
                    return null;
                }
            }

            public static string GetJsonFile(string path)
            {
                // A missing file throws, and nothing here catches it.
                return File.ReadAllText(path);
            }

            public static void WriteJsonFile(string path, string json)
            {
                // Creates the file or overwrites it whole; its directory must already exist.
                File.WriteAllText(path, json);
            }
        }
    }
}
