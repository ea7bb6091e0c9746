/*
 * Supplies the voice picker's lists from folder names under the gamedata sounds characters_voice
 * directory. Init loads the human folders. Setting CurrentHuman reloads the voice folders beneath
 * it and raises PropertyChanged for VoiceList. CurrentVoice is a plain property and raises no
 * notification.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace dordeTia.NPCEditor {
    public class SoundConfigDialogViewModel : INotifyPropertyChanged {
        public IEnumerable<string> HumanList { get; set; }
        public IEnumerable<string> VoiceList { get; set; }
        public string CurrentVoice { get; set; }
        private string currentHuman;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Init() {
            // GamedataPath is joined by plain concatenation, so it must end with a separator; each
            // full path is cut to its last backslash-separated segment, the folder name.
            HumanList = Directory.EnumerateDirectories(Global.Settings.GamedataPath + @"sounds\characters_voice\")
                                 .Select(n => n.Split('\\').Last());
            this.OnPropertyChanged(nameof(HumanList));
        }

        public string CurrentHuman {
            get {
                return currentHuman;
            }
            set {
                this.currentHuman = value;
                // A name with no matching folder makes the enumeration throw
                // DirectoryNotFoundException, while null lists the characters_voice folders
                // themselves.
                VoiceList = Directory.EnumerateDirectories(
                    Global.Settings.GamedataPath + @"sounds\characters_voice\" + value)
                                     .Select(n => n.Split('\\').Last());
                this.OnPropertyChanged(nameof(VoiceList));
            }
        }
    }
}
