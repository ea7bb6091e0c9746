using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace dordeTia.NPCEditor.Tests
{
    public class CharacterFileTests : TempFolder
    {
        private const string Sample = @"<xml>
  <specific_character id=""bandit"" team_default=""1"">
    <name>Bandit</name>
    <map_icon x=""1"" y=""2""></map_icon>
    <actor_dialog>dm_hello</actor_dialog>
    #include ""gameplay\character_criticals.xml""
    #include ""gameplay\character_food.xml""
  </specific_character>
  <specific_character id=""stalker"" no_random=""1"">
    <!-- a comment is no property -->
    <name>Stalker</name>
  </specific_character>
</xml>";

        private CharacterFile Load(string text)
        {
            var file = new CharacterFile();
            file.Load(Write("npc.xml", text));
            return file;
        }

        private static void AssertSample(CharacterFile file)
        {
            Assert.Equal(new[] { "bandit", "stalker" }, file.GetIdList());
            var bandit = file.Characters[0];
            var stalker = file.Characters[1];
            Assert.True(bandit.IsTeamDefault);
            Assert.False(bandit.IsNoRandom);
            Assert.True(stalker.IsNoRandom);
            Assert.False(stalker.IsTeamDefault);

            Assert.Equal(new[] { "name", "map_icon", "actor_dialog" }, bandit.Properties.Select(p => p.Name));
            Assert.Equal(new[] { "Bandit", "", "dm_hello" }, bandit.Properties.Select(p => p.Value));
            var mapIcon = bandit.Properties[1];
            Assert.Equal(new[] { "x=1", "y=2" }, mapIcon.Subproperties.Select(s => $"{s.Name}={s.Value}"));
            Assert.All(mapIcon.Subproperties, s => Assert.Same(mapIcon, s.Parent));
            Assert.False(bandit.Properties[0].HasSubproperties);

            Assert.Equal(new[] { @"gameplay\character_criticals.xml", @"gameplay\character_food.xml" }, bandit.Includes.Select(i => i.Path));
            Assert.Equal(new[] { "Stalker" }, stalker.Properties.Select(p => p.Value));
            Assert.Empty(stalker.Includes);
        }

        [Fact]
        public void Load_ReadsCharactersFlagsPropertiesAndIncludes()
        {
            var file = Load(Sample);

            AssertSample(file);
            Assert.Equal(Path.Combine(Folder, "npc.xml"), file.Filepath);
        }

        [Fact]
        public void Load_RefusesMissingAndMalformedFiles()
        {
            var file = new CharacterFile();

            Assert.ThrowsAny<IOException>(() => file.Load(Path.Combine(Folder, "missing.xml")));
            Assert.Throws<XmlException>(() => file.Load(Write("broken.xml", "<xml><specific_character id=\"a\"></xml>")));
        }

        [Fact]
        public void Save_WritesWhatLoadReadsBack()
        {
            var saved = Path.Combine(Folder, "saved.xml");
            Load(Sample).Save(saved);

            var file = new CharacterFile();
            file.Load(saved);

            AssertSample(file);
        }

        [Fact]
        public void RemoveIncorrectComments_MakesABadCommentLoadable()
        {
            string path = Write("npc.xml", "<xml><!-- bad -- comment --><specific_character id=\"a\"><name>A</name></specific_character></xml>");
            var file = new CharacterFile();
            Assert.Throws<XmlException>(() => file.Load(path));

            XmlFileFixer.RemoveIncorrectComments(path);
            file.Load(path);

            Assert.Equal(new[] { "a" }, file.GetIdList());
            Assert.Equal("A", file.Characters[0].Properties[0].Value);

            // A closing marker in the text before the comment, and one written after it.
            path = Write("arrow.xml", "<xml><specific_character id=\"a\"><name>A --> B</name><!-- bad -- comment --></specific_character></xml>");
            XmlFileFixer.RemoveIncorrectComments(path);
            file.Load(path);
            Assert.Equal("A --> B", file.Characters[0].Properties[0].Value);

            // An unclosed comment is left as it is, so the file still fails to load.
            const string unclosed = "<!-- never closed\n<xml><specific_character id=\"a\"/></xml>";
            path = Write("unclosed.xml", unclosed);
            XmlFileFixer.RemoveIncorrectComments(path);
            Assert.Equal(unclosed, File.ReadAllText(path));
            Assert.Throws<XmlException>(() => file.Load(path));
        }

        [Fact]
        public void Reset_EmptiesTheListAndClearsThePath()
        {
            var file = Load(Sample);

            file.Reset();

            Assert.Empty(file.Characters);
            Assert.Null(file.Filepath);
        }

        [Fact]
        public void Clone_CopiesCharacterWithSubpropertiesUnderTheCopiedProperty()
        {
            var source = Load(Sample).Characters[0];

            var copy = (Character)source.Clone();

            Assert.Equal("bandit", copy.Id);
            Assert.True(copy.IsTeamDefault);
            Assert.False(copy.IsNoRandom);
            Assert.Equal(source.Properties.Select(p => p.Name + p.Value), copy.Properties.Select(p => p.Name + p.Value));
            var mapIcon = copy.Properties[1];
            Assert.NotSame(source.Properties[1], mapIcon);
            Assert.Equal(new[] { "x=1", "y=2" }, mapIcon.Subproperties.Select(s => $"{s.Name}={s.Value}"));
            Assert.All(mapIcon.Subproperties, s => Assert.Same(mapIcon, s.Parent));
            Assert.Equal(source.Includes.Select(i => i.Path), copy.Includes.Select(i => i.Path));

            copy.Properties[0].Value = "Copy";
            mapIcon.Subproperties[0].Value = "9";

            Assert.Equal("Bandit", source.Properties[0].Value);
            Assert.Equal("1", source.Properties[1].Subproperties[0].Value);
        }
    }
}
