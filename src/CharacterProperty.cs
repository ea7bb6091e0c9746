using System.Collections.ObjectModel;
using System.Linq;

namespace dordeTia.NPCEditor
{
    public class CharacterProperty : CharacterPropertyNode
    {
        public ObservableCollection<CharacterPropertyNode> Subproperties { get; set; }
        public CharacterProperty(string _name) : base(_name)
        {
            Subproperties = new ObservableCollection<CharacterPropertyNode>();
        }
        public CharacterProperty(string _name, string _value) : base(_name, _value)
        {
            Subproperties = new ObservableCollection<CharacterPropertyNode>();
        }

        // Checks
        public bool HasSubproperties
        {
            get
            {
                return Subproperties.Any();
            }
        }
    }
}
