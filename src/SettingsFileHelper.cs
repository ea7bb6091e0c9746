/*
 * Reads and writes Settings as JSON. Load returns a newly parsed Settings and leaves assigning it
 * to Global.Settings to the caller. Save serializes whatever Global.Settings holds at that moment,
 * indented, and overwrites the file.
 */
using System.IO;
using System.Text.Json;

namespace dordeTia.NPCEditor {
    public class SettingsFileHelper {
        public static Settings Load(string fileName) {
            try {
                using (StreamReader streamReader = new StreamReader(fileName)) {
                    string json = streamReader.ReadToEnd();
                    // A missing file raises FileNotFoundException, which reaches the caller; a
                    // file holding just the JSON null deserializes to null.
                    return JsonSerializer.Deserialize<Settings>(json);
                }
            } catch (FileNotFoundException fnfe) {
                throw fnfe;
            }
        }

        public static void Save(string fileName) {
            try {
                // Passing false truncates an existing file instead of appending, and the text is
                // written with Encoding.Default.
                using (StreamWriter streamWriter = new StreamWriter(fileName, false, System.Text.Encoding.Default)) {
                    JsonSerializerOptions jsonSerializerOptions = new JsonSerializerOptions {
                        WriteIndented = true
                    };
                    string json = JsonSerializer.Serialize(Global.Settings, jsonSerializerOptions);
                    streamWriter.Write(json);
                }
            } catch (IOException ioe) {
                throw ioe;
            }
        }
    }
}
