/*
 * A setting from the service: its Type, Key and Value, all as strings.
 */
using System;

namespace RenlaNia.ResponseObjects {
    [Serializable]
    public class SettingsResponse {
        public string Type { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
