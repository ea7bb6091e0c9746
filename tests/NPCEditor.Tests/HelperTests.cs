using System.IO;
using Xunit;

namespace dordeTia.NPCEditor.Tests
{
    public class HelperTests : TempFolder
    {
        [Fact]
        public void SettingsFileHelper_SavesAndLoadsUnderTheJsonNames()
        {
            string path = Path.Combine(Folder, "settings.json");
            Global.Settings = new Settings { GamedataPath = @"C:\game\gamedata\", DarkThemeEnabled = true };

            SettingsFileHelper.Save(path);
            var loaded = SettingsFileHelper.Load(path);

            string json = File.ReadAllText(path);
            Assert.Contains("\"gamedata\"", json);
            Assert.Contains("\"dark_theme\": true", json);
            Assert.Equal(@"C:\game\gamedata\", loaded.GamedataPath);
            Assert.True(loaded.DarkThemeEnabled);
            Assert.Throws<FileNotFoundException>(() => SettingsFileHelper.Load(Path.Combine(Folder, "missing.json")));
        }

        [Fact]
        public void FindFirstExistFile_GivesTheFirstExistingNameInOrder()
        {
            Write("rising_1.ogg", "");
            Write("search_1.ogg", "");
            string directory = Folder + Path.DirectorySeparatorChar;

            Assert.Equal("rising_1.ogg", SoundConfigFileHelper.FindFirstExistFile(directory, new[] { "detour_7.ogg", "rising_1.ogg", "search_1.ogg" }));
            Assert.Null(SoundConfigFileHelper.FindFirstExistFile(directory, new[] { "detour_7.ogg" }));
        }
    }
}
