/*
 * A name/value pair used both as the base of CharacterProperty and as a subproperty inside one.
 * Each setter calls Change, and Parent links a subproperty to the property that owns it.
 */
namespace dordeTia.NPCEditor
{
    public class CharacterPropertyNode : ChangesCommitableObject
    {
        private string _name;
        private string _value;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                Change();
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                Change();
            }
        }

        /// <summary>
        /// Set by CharacterFile.Load and Character.Clone when a node is added to a property's
        /// Subproperties; it stays null for top-level properties.
        /// </summary>
        public CharacterProperty Parent { get; set; }

        /// <summary>
        /// Value starts as null, and CommitChanges runs after the Name and Value setters have each
        /// called Change.
        /// </summary>
        public CharacterPropertyNode(string name)
        {
            Name = name;
            Value = null;
            Parent = null;

            CommitChanges();
        }
        public CharacterPropertyNode(string name, CharacterProperty parent)
        {
            Name = name;
            Value = null;
            Parent = parent;

            CommitChanges();
        }
        public CharacterPropertyNode(string name, string value)
        {
            Name = name;
            Value = value;
            Parent = null;
        }
    }
}
