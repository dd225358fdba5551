using System;

namespace RenlaNia.RequestObjects {
    /// <summary>
    /// One file to send; Data holds its content as Base64.
    /// </summary>
    [Serializable]
    public class FileRequest {
        public string Name { get; set; }
        public string Data { get; set; }
    }
}
