/*
 * Builds request URLs by joining a base address, a relative path and a query string. The query
 * string always carries an api parameter taken from PlayerInfoBuffer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Assets.Scripts.Base.Network
{
    internal static class PathGenerator
    {
        /// <summary>
        /// Taken from the GAME_SERVER_URL environment variable when set, and otherwise from the
        /// fixed default. The relative path is appended right after it, so the base must end with
        /// '/'.
        /// </summary>
        public static string BaseUri = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://203.0.113.10:80/";

        public static string Path(string additionalUri)
        {
            return Path(additionalUri, new Dictionary<string, string>());
        }

        public static string Path(string additionalUri, Dictionary<string, string> parameters)
        {
            return Path(BaseUri, additionalUri, parameters);
        }

        public static string Path(string baseUri, string additionalUri, Dictionary<string, string> parameters)
        {
            var path = new StringBuilder(baseUri);
            path.Append(additionalUri);
            // Copied first, so adding api never changes the caller's dictionary. Any api value the
            // caller passed is replaced.
            parameters = new Dictionary<string, string>(parameters);
            parameters["api"] = PlayerInfoBuffer.Api.ToString("D");
            // The first pair is preceded by '?' and each later one by '&', for example
            // Api/Game/BuyCoins?socialId=a&itemId=5&api=2.
            for (var i = 0; i < parameters.Count; i++)
            {
                if (i == 0)
                    path.Append('?');
                else path.Append('&');

                path.Append(parameters.ElementAt(i).Key);
                path.Append('=');
                path.Append(parameters.ElementAt(i).Value);
            }
            return path.ToString();
        }
    }
}
