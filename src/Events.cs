/*
 * Event argument types that each carry one name, one for a dialog and one for a visual.
 */
using System;

namespace dordeTia.NPCEditor {
    public class DialogEditorArgs : EventArgs {
        public string DialogName { get; set; }
    }

    public class VisualChangeArgs : EventArgs {
        public string VisualName { get; set; }
    }
}
