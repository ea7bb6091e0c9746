/*
 * Holds one editable character record: an id, two flags, an ordered list of properties and a list
 * of include lines. Clone produces a copy for the editor. Each scalar setter calls Change, and the
 * constructor calls CommitChanges once all initial values are set.
 */
using System.Collections.ObjectModel;

namespace dordeTia.NPCEditor
{
    public class Character : ChangesCommitableObject, System.ICloneable
    {
        /// <summary>
        /// Order matters: CharacterFile.Save writes properties in this order, and Load rebuilds
        /// them in document order.
        /// </summary>
        public ObservableCollection<CharacterProperty> Properties { get; set; }
        public ObservableCollection<IncludeItem> Includes { get; set; }

        private string _id;
        private bool _isNoRandom;
        private bool _isTeamDefault;

        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                Change();
            }
        }

        public bool IsNoRandom
        {
            get
            {
                return _isNoRandom;
            }
            set
            {
                _isNoRandom = value;
                Change();
            }
        }

        public bool IsTeamDefault
        {
            get
            {
                return _isTeamDefault;
            }
            set
            {
                _isTeamDefault = value;
                Change();
            }
        }

        /// <summary>
        /// The collections are created before the setters run, and CommitChanges comes last, after
        /// the Id, IsNoRandom and IsTeamDefault setters have each called Change.
        /// </summary>
        public Character(string identifier)
        {
            Properties = new ObservableCollection<CharacterProperty>();
            Includes = new ObservableCollection<IncludeItem>();
            Id = identifier;
            IsNoRandom = false;
            IsTeamDefault = false;

            CommitChanges();
        }

        /// <summary>
        /// Properties and their subproperties are copied into new objects, and each copied
        /// subproperty's Parent points at the copied property. Includes, however, receives the same
        /// IncludeItem instances, so setting an include's Path through the clone also changes the
        /// original.
        /// </summary>
        public object Clone()
        {
            var newChar = new Character(Id)
            {
                Properties = new ObservableCollection<CharacterProperty>(),
                IsTeamDefault = IsTeamDefault,
                IsNoRandom = IsNoRandom
            };

            foreach (var prop in Properties)
            {
                var newProp = new CharacterProperty(prop.Name, prop.Value);
                if (prop.HasSubproperties)
                {
                    foreach (var sprop in prop.Subproperties)
                    {
                        // Parent is set to the new property so the copied node links to the copy
                        // and not to the source property.
                        newProp.Subproperties.Add(new CharacterPropertyNode(sprop.Name, sprop.Value) { Parent = newProp });
                    }
                }
                newChar.Properties.Add(newProp);
            }

            foreach (var item in Includes)
            {
                newChar.Includes.Add(item);
            }

            return newChar;
        }
    }
}
