/*
 * One typed key-value setting for a request; the second constructor copies type, key and value
 * from a settings response, and ContactRequest calls it once per setting.
 */
using RenlaNia.ResponseObjects;
using System;

namespace RenlaNia.RequestObjects {
	/// <summary>
	/// Inställningsförfrågan
	/// </summary>
    [Serializable]
    public class SettingsRequest {
        public string Type { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }

        public SettingsRequest() {

        }
        public SettingsRequest(SettingsResponse aResponse) {
            this.Type = aResponse.Type;
            this.Value = aResponse.Value;
            this.Key = aResponse.Key;
        }
    }
}
