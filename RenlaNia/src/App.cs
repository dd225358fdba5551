using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;

namespace RenlaNia
{
    /// <summary>
    /// Version and news calls go through GetConnectURL rather than GetURL.
    /// </summary>
    public class App : Connection
    {
        /// <summary>
        /// Kontrollera om den produkt som anropar API använder sig av den senaste versionen
        /// </summary>
        /// <param name="version">Version</param>
        /// <returns></returns>
        public static APIResponse<VersionResponse> CheckLatestVersion(string version)
        {
            // The version is sent unencoded as currentVersion.
            string url = $"{GetConnectURL("checklatestversion")}?currentVersion={version}";
            return MakeRequestGet<VersionResponse>(url);
        }

        /// <summary>
        /// Hämta news som utvecklare har postat
        /// </summary>
        /// <param name="version">Nuvarande version</param>
        /// <returns>Lista med news-objekt</returns>
        public static APIResponse<List<AppNewsResponse>> GetAppNews(string version)
        {
            string url = $"{GetConnectURL("getappnews")}?currentVersion={version}";
            return MakeRequestGet<List<AppNewsResponse>>(url);
        }
    }
}
