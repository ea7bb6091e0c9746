using System.Linq;
using Xunit;

namespace dordeTia.NPCEditor.Tests
{
    public class EditingTests
    {
        [Fact]
        public void PropertyController_ReadsWritesAndCreatesPropertiesAndSubproperties()
        {
            var character = new Character("wolf");
            var properties = new PropertyController(character);

            Assert.Equal("", properties.Name);
            Assert.Equal(0, properties.MapIconX);
            Assert.Equal(0, properties.MinimalMoney);
            Assert.False(properties.MoneyInfinitive);
            Assert.Equal(0, properties.Rank);

            properties.Name = "Wolf";
            properties.MapIconX = 3;
            properties.MinimalMoney = 50;
            properties.MoneyInfinitive = true;
            properties.Rank = 7;
            properties.Name = "Grey wolf";
            properties.MapIconX = 4;

            Assert.Equal(new[] { "name=Grey wolf", "map_icon=", "money=", "rank=7" }, character.Properties.Select(p => $"{p.Name}={p.Value}"));
            var mapIcon = character.Properties[1];
            var x = Assert.Single(mapIcon.Subproperties);
            Assert.Equal("x=4", $"{x.Name}={x.Value}");
            Assert.Same(mapIcon, x.Parent);
            Assert.Equal(new[] { "min=50", "infinitive=1" }, character.Properties[2].Subproperties.Select(s => $"{s.Name}={s.Value}"));
            Assert.Equal("Grey wolf", properties.Name);
            Assert.Equal(4, properties.MapIconX);
            Assert.Equal(50, properties.MinimalMoney);
            Assert.True(properties.MoneyInfinitive);
            Assert.Equal(7, properties.Rank);

            character.Properties.Add(new CharacterProperty("actor_dialog", "dm_hello"));
            character.Properties.Add(new CharacterProperty("actor_dialog", "dm_bye"));
            Assert.Equal(new[] { "dm_hello", "dm_bye" }, properties.ActorDialogs.Select(p => p.Value));
        }

        [Fact]
        public void ChangesCounter_CountsChangesOfTracedObjectsUntilCommitOrReset()
        {
            var character = new Character("a");
            var property = new CharacterProperty("name", "A");
            var include = new IncludeItem("#include \"gameplay\\a.xml\"");
            var counter = new ChangesCounter();
            counter.AddForTrace(character);
            counter.AddForTrace(property);
            counter.AddForTrace(include);
            counter.CommitAllChanges();
            Assert.Equal(0, counter.ChangesCount);

            character.Id = "b";
            property.Value = "B";
            include.Path = "gameplay\\b.xml";
            Assert.Equal(3, counter.ChangesCount);

            counter.CommitAllChanges();
            Assert.Equal(0, counter.ChangesCount);

            character.IsNoRandom = true;
            Assert.Equal(1, counter.ChangesCount);
            counter.Reset();
            Assert.Equal(0, counter.ChangesCount);
        }
    }
}
