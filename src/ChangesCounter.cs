/*
 * Tracks a list of ChangesCommitableObject instances and reports how many have HasChanges set.
 * Objects enter through the constructor or either AddForTrace overload. ChangesCount scans the
 * list on every read, CommitAllChanges clears each tracked flag, and Reset empties the list
 * without touching any flag.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace dordeTia.NPCEditor {
    public class ChangesCounter {
        private ObservableCollection<ChangesCommitableObject> changeableObjects;

        public ChangesCounter() {
            this.changeableObjects = new ObservableCollection<ChangesCommitableObject>();
        }

        public ChangesCounter(ObservableCollection<ChangesCommitableObject> changeableObjects) {
            // Items are copied into a new collection, so later additions to the passed collection
            // are not tracked.
            this.changeableObjects = new ObservableCollection<ChangesCommitableObject>();
            AddForTrace(changeableObjects);
        }

        public void AddForTrace(ObservableCollection<ChangesCommitableObject> objectsForTrace) {
            foreach (ChangesCommitableObject changeableObject in objectsForTrace) {
                this.changeableObjects.Add(changeableObject);
            }
        }

        public void AddForTrace(ChangesCommitableObject objectForTrace) {
            // Duplicates are not checked, so an object added twice is counted twice by
            // ChangesCount when flagged.
            this.changeableObjects.Add(objectForTrace);
        }

        public int ChangesCount {
            get {
                // Recomputed on each read, e.g. three tracked objects with two flagged give 2.
                return changeableObjects.Where(changeableObject => changeableObject.HasChanges).Count();
            }
        }

        public void CommitAllChanges() {
            foreach (ChangesCommitableObject changeableObject in changeableObjects) {
                changeableObject.CommitChanges();
            }
        }

        public void Reset() {
            changeableObjects.Clear();
        }

        /// <summary>
        /// Returns the live internal collection, so objects a caller adds or removes here change
        /// ChangesCount.
        /// </summary>
        public ObservableCollection<ChangesCommitableObject> TraceableObjects {
            get { return changeableObjects; }
        }
    }
}
