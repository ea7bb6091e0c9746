/*
 * Holds one dirty flag: Change sets it and CommitChanges clears it, and ChangesCounter counts the
 * objects that have it set.
 */
namespace dordeTia.NPCEditor {
    public class ChangesCommitableObject {
        public bool HasChanges { get; private set; }

        public void Change() {
            HasChanges = true;
        }

        public void CommitChanges() {
            HasChanges = false;
        }
    }
}
