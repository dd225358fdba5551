using System;

namespace RenlaNia.ResponseObjects {
    /// <summary>
    /// One file; Data holds its content as Base64.
    /// </summary>
    [Serializable]
    public class FileResponse {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Data { get; set; }
    }
}
