/*
 * Window for picking a character voice folder from two lists, humans and their voices, under the
 * gamedata sounds characters_voice directory. The view model fills both lists from the file
 * system. The constructor that takes an existing path preselects and scrolls to its parts when
 * they are found, and the button handler closes the window with a true result so the caller can
 * read Filepath.
 */
using HandyControl.Controls;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace dordeTia.NPCEditor {
    public partial class SoundConfigDialog : GlowWindow {
        private SoundConfigDialogViewModel viewModel = new SoundConfigDialogViewModel();
        /// <summary>
        /// A stored path needs at least three backslash-separated sections, with the human folder
        /// at index 1 and the voice folder at index 2.
        /// </summary>
        private const int SectionsCount = 3;
        private const int HumanIndex = 1;
        private const int VoiceIndex = 2;

        public SoundConfigDialog() {
            InitializeComponent();
            DataContext = viewModel;
            // Init fills HumanList, which the path constructor checks before selecting anything.
            viewModel.Init();
        }

        public SoundConfigDialog(string soundConfig) : this() {
            // For example characters_voice\bandit\v1 splits into three parts, giving human bandit
            // and voice v1; any trailing parts beyond three are ignored.
            var parts = soundConfig.Split('\\');
            if (parts.Length >= SectionsCount && viewModel.HumanList.Contains(parts.ElementAt(HumanIndex)))
            {
                // Setting CurrentHuman reloads VoiceList, so the voice check below looks at that
                // human's folders.
                viewModel.CurrentHuman = parts.ElementAt(HumanIndex);
                HumanListBox.ScrollIntoView(viewModel.CurrentHuman);
                if (viewModel.VoiceList.Contains(parts.ElementAt(VoiceIndex)))
                {
                    viewModel.CurrentVoice = parts.ElementAt(VoiceIndex);
                    VoiceListBox.ScrollIntoView(viewModel.CurrentVoice);
                    VoiceListBox.Focus();
                }
                else
                {
                    HumanListBox.Focus();
                }
            }
        }

        public string Filepath {
            get {
                if (viewModel.CurrentHuman != null && viewModel.CurrentVoice != null) {
                    // For human bandit and voice v1 this gives characters_voice\bandit\v1, with no
                    // leading sounds folder.
                    return "characters_voice\\" + viewModel.CurrentHuman + "\\" + viewModel.CurrentVoice;
                } else {
                    // Until both a human and a voice are selected, only the root prefix is
                    // returned.
                    return "characters_voice\\";
                }
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            // Setting DialogResult on a window shown with ShowDialog closes it and makes
            // ShowDialog return true.
            DialogResult = true;
        }
    }
}
