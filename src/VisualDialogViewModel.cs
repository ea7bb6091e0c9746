/*
 * Supplies the visual picker's lists from gamedata meshes\actors. Init loads the category folder
 * names. Setting CurrentCategory reloads the model list from the files in that folder and raises
 * PropertyChanged for ModelList. CurrentModel is a plain property and raises no notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace dordeTia.NPCEditor {
    public class VisualDialogViewModel : INotifyPropertyChanged {
        public IEnumerable<string> CategoryList { get; set; }
        public IEnumerable<string> ModelList { get; set; }
        public string CurrentModel { get; set; }
        private string currentCategory;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Init() {
            // GamedataPath is joined by plain concatenation, so it must end with a separator.
            CategoryList = Directory.EnumerateDirectories(Global.Settings.GamedataPath + @"meshes\actors\")
                                    .Select(n => n.Split('\\').Last());
            this.OnPropertyChanged(nameof(CategoryList));
        }

        public string CurrentCategory {
            get {
                return currentCategory;
            }
            set {
                this.currentCategory = value;
                // Files, not folders, are listed here, and a category with no matching folder
                // makes the enumeration throw DirectoryNotFoundException.
                ModelList = Directory.EnumerateFiles(Global.Settings.GamedataPath + @"meshes\actors\" + value)
                                     .Select(n => n.Split('\\').Last().Split('.').First());
                this.OnPropertyChanged(nameof(ModelList));
            }
        }
    }
}
