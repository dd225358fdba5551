using Newtonsoft.Json;
using System;

namespace RenlaNia.ResponseObjects
{
    [Serializable]
    public class VersionResponse
    {
        /// <summary>
        /// Product version number
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Version description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Version creation date
        /// </summary>
        public string CreateDate { get; set; }

        /// <summary>
        /// Version number of downloads
        /// </summary>
        public string Downloads { get; set; }

        /// <summary>
        /// A force update raises a block for users that are not using the newest version. Until the user has downloaded the new version, the usage of both front and backend will be prevented.
        /// </summary>
        public bool ForceUpdate { get; set; }

        /// <summary>
        /// If the current version is valid for the user. This can be an indication of if an update should be forced or not.
        /// </summary>
        public bool IsCurrentVersionValid { get; set; }
    }
}
