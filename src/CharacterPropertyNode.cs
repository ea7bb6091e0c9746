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

        public CharacterProperty Parent { get; set; }

        public CharacterPropertyNode(string _name)
        {
            Name = _name;
            Value = null;
            Parent = null;

            CommitChanges();
        }
        public CharacterPropertyNode(string _name, CharacterProperty _parent)
        {
            Name = _name;
            Value = null;
            Parent = _parent;

            CommitChanges();
        }
        public CharacterPropertyNode(string _name, string _value)
        {
            Name = _name;
            Value = _value;
            Parent = null;
        }
    }
}
