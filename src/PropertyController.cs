/*
 * Gives typed read and write access to a Character's properties, matched by name against the tag
 * names in Constants. Plain values go through GetProperty and SetProperty. Nested values, map_icon
 * x and y and money min, max and infinitive, go through GetSubproperty and SetSubproperty, which
 * create the parent and child nodes on first write. Numeric getters parse the stored strings, and
 * most fall back to 0, though MapIconX and MapIconY throw on non-numeric text. Setters write
 * straight into Character.Properties.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace dordeTia.NPCEditor {
    public class PropertyController {
        public Character Character { get; set; }

        public PropertyController(Character character) {
            this.Character = character;
        }

        #region Property methods
        /// <summary>
        /// Returns the Value of the first property named key, or an empty string when none exists
        /// or the lookup throws, for example when Character is null.
        /// </summary>
        private string GetProperty(string key) {
            try {
                if (Character.Properties.Any(n => n.Name == key)) {
                    return Character.Properties.Where(n => n.Name == key)
                                               .Select(p => p.Value)
                                               .FirstOrDefault();
                } else {
                    return "";
                }
            } catch {
                return "";
            }
        }

        /// <summary>
        /// Updates the first property named key or appends a new CharacterProperty when none
        /// exists; exceptions are swallowed, so with a null Character the set does nothing.
        /// </summary>
        private void SetProperty(string key, string value) {
            try {
                if (Character.Properties.Any(n => n.Name == key)) {
                    Character.Properties.FirstOrDefault(n => n.Name == key).Value = value;
                } else {
                    Character.Properties.Add(new CharacterProperty(key, value));
                }
            } catch { }
        }

        /// <summary>
        /// Unlike GetProperty this has no try block, so exceptions such as a null Character reach
        /// the caller.
        /// </summary>
        private string GetSubproperty(string key, string subKey) {
            if (Character.Properties.Any(n => n.Name == key)
                && Character.Properties
                            .FirstOrDefault(n => n.Name == key)
                            .Subproperties.Any(sn => sn.Name == subKey)) {
                return Character.Properties.Where(n => n.Name == key)
                                       .Select(p => p.Subproperties)
                                       .FirstOrDefault()
                                       .Where(sn => sn.Name == subKey)
                                       .FirstOrDefault()
                                       .Value;
            } else {
                // A missing parent or child yields the string 0 rather than an empty string, so
                // int.Parse in MapIconX and MapIconY reads it as zero instead of throwing.
                return "0";
            }
        }

        private void SetSubproperty(string key, string subKey, string value) {
            try {
                // Adding an empty-valued parent first guarantees the lookups below find a node
                // named key.
                if (!Character.Properties.Any(n => n.Name == key)) {
                    Character.Properties.Add(new CharacterProperty(key, ""));
                }

                if (Character.Properties.FirstOrDefault(n => n.Name == key)
                                        .Subproperties.Any(sn => sn.Name == subKey)) {
                    Character.Properties.FirstOrDefault(n => n.Name == key)
                                        .Subproperties.FirstOrDefault(sn => sn.Name == subKey)
                                        .Value = value;
                } else {
                    // The parent property is passed to the new node's constructor, and the node is
                    // then appended to that parent's Subproperties.
                    CharacterPropertyNode subnode = new CharacterPropertyNode(subKey, 
                        Character.Properties.FirstOrDefault(n => n.Name == key)) {
                            Value = value 
                    };
                    Character.Properties.FirstOrDefault(n => n.Name == key).Subproperties.Add(subnode);
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns a deferred query over Properties that yields every property with this name, not
        /// only the first.
        /// </summary>
        public IEnumerable<CharacterProperty> GetPropertiesCollection(string key) {
            return Character.Properties.Where(n => n.Name == key);
        }
        #endregion

        /// <summary>
        /// Each string property maps to one tag name; reading a missing tag gives an empty string
        /// and writing creates the tag.
        /// </summary>
        public string Name {
            get { return GetProperty(Constants.Name); }
            set { SetProperty(Constants.Name, value); }
        }

        public string Icon {
            get { return GetProperty(Constants.Icon); }
            set { SetProperty(Constants.Icon, value); }
        }

        public string Biography {
            get { return GetProperty(Constants.Biography); }
            set { SetProperty(Constants.Biography, value); }
        }

        /// <summary>
        /// int.Parse here has no fallback, so a stored non-numeric x throws FormatException to the
        /// caller, unlike MinimalMoney.
        /// </summary>
        public int MapIconX {
            get { return int.Parse(GetSubproperty(Constants.MapIcon, Constants.X)); }
            set { SetSubproperty(Constants.MapIcon, Constants.X, value.ToString()); }

        }

        public int MapIconY {
            get { return int.Parse(GetSubproperty(Constants.MapIcon, Constants.Y)); }
            set { SetSubproperty(Constants.MapIcon, Constants.Y, value.ToString()); }
        }

        public string Team {
            get { return GetProperty(Constants.Team); }
            set { SetProperty(Constants.Team, value); }
        }

        public string Supplies {
            get { return GetProperty(Constants.Supplies); }
            set { SetProperty(Constants.Supplies, value); }
        }

        /// <summary>
        /// Any lookup or parse failure reads as 0, e.g. a stored min of abc gives 0.
        /// </summary>
        public int MinimalMoney {
            get {
                try {
                    return int.Parse(GetSubproperty(Constants.Money, Constants.Minimal));
                } catch {
                    return 0;
                }
            }
            set { SetSubproperty(Constants.Money, Constants.Minimal, value.ToString()); }
        }

        public int MaximalMoney {
            get {
                try {
                    return int.Parse(GetSubproperty(Constants.Money, Constants.Maximal));
                } catch {
                    return 0;
                }
            }
            set { SetSubproperty(Constants.Money, Constants.Maximal, value.ToString()); }
        }

        /// <summary>
        /// True only when infinitive is exactly 1; a missing node reads as 0 and so false, and the
        /// setter stores 1 or 0.
        /// </summary>
        public bool MoneyInfinitive {
            get {
                return GetSubproperty(Constants.Money, Constants.Infinitive) == "1";
            }
            set { SetSubproperty(Constants.Money, Constants.Infinitive, (value ? "1" : "0")); }
        }

        public string Class {
            get { return GetProperty(Constants.Class); }
            set { SetProperty(Constants.Class, value); }
        }

        public string Community {
            get { return GetProperty(Constants.Community); }
            set { SetProperty(Constants.Community, value); }
        }

        public string Terrain {
            get { return GetProperty(Constants.Terrain); }
            set { SetProperty(Constants.Terrain, value); }
        }

        public string SoundConfig {
            get {
                return GetProperty(Constants.SoundConfig); 
            }
            set { SetProperty(Constants.SoundConfig, value); }
        }

        /// <summary>
        /// TryParse leaves result at 0 on failure, so an empty or missing rank reads as 0.
        /// </summary>
        public int Rank {
            get {
                int.TryParse(GetProperty(Constants.Rank), out int result);
                return result;
            }
            set { SetProperty(Constants.Rank, value.ToString()); }
        }

        public int Reputation {
            get {
                int.TryParse(GetProperty(Constants.Reputation), out int result);
                return result;
            }
            set { SetProperty(Constants.Reputation, value.ToString()); }
        }

        public string Visual {
            get { return GetProperty(Constants.Visual); }
            set { SetProperty(Constants.Visual, value); }
        }

        public string StartDialog {
            get { return GetProperty(Constants.StartDialog); }
            set { SetProperty(Constants.StartDialog, value); }
        }

        /// <summary>
        /// A new ObservableCollection is built on each read, so adding to it leaves the Character
        /// unchanged, though its items are the Character's own property objects.
        /// </summary>
        public IEnumerable<CharacterProperty> ActorDialogs {
            get { return new ObservableCollection<CharacterProperty>(GetPropertiesCollection(Constants.ActorDialog)); }
        }

        public IEnumerable<CharacterProperty> AvailableTasks {
            get { return new ObservableCollection<CharacterProperty>(GetPropertiesCollection(Constants.AvailableTask)); }
        }
    }
}
