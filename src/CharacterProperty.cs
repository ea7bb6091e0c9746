/*
 * A named property that may carry a list of subproperties. CharacterFile maps these subproperties
 * to the XML attributes of the property's element, and Character.Clone copies them.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace dordeTia.NPCEditor
{
    public class CharacterProperty : CharacterPropertyNode
    {
        public ObservableCollection<CharacterPropertyNode> Subproperties { get; set; }
        public CharacterProperty(string name) : base(name)
        {
            Subproperties = new ObservableCollection<CharacterPropertyNode>();
        }
        public CharacterProperty(string name, string value) : base(name, value)
        {
            Subproperties = new ObservableCollection<CharacterPropertyNode>();
        }

        // Checks
        public bool HasSubproperties
        {
            // True when at least one subproperty exists; Save and Clone skip their inner loops
            // otherwise.
            get
            {
                return Subproperties.Any();
            }
        }
    }
}
