/*
 * Settings persisted as JSON, with the properties mapped to the dark_theme and gamedata keys.
 */
using System.Text.Json.Serialization;

namespace dordeTia.NPCEditor {
    public class Settings {
        [JsonPropertyName("dark_theme")]
        public bool DarkThemeEnabled { get; set; }

        [JsonPropertyName("gamedata")]
        public string GamedataPath { get; set; } = "";
    }
}
