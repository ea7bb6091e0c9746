/*
 * Code-behind for a settings dialog that edits the shared Global.Settings object and reports back
 * to the MainWindow passed in. The theme toggle asks that window to reskin from the stored flag,
 * the folder picker writes a chosen path, and the save button normalizes that path, persists
 * settings and closes.
 */
using System.Linq;
using System.Windows.Forms;

namespace dordeTia.NPCEditor
{
    /// <summary>
    /// Логика взаимодействия для SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : HandyControl.Controls.GlowWindow
    {
        private MainWindow parent;

        public SettingsWindow()
        {
            InitializeComponent();
        }

        public SettingsWindow(MainWindow parent)
        {
            InitializeComponent();
            this.parent = parent;
        }

        private void ToggleButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The skin follows the stored flag: true maps to Dark, false to Default.
            var theme = Global.Settings.DarkThemeEnabled
                ? HandyControl.Data.SkinType.Dark
                : HandyControl.Data.SkinType.Default;
            parent.UpdateSkin(theme);
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Ensures the path ends in a backslash, so C:\Game becomes C:\Game\; an empty or null
            // path is skipped before Last() runs.
            if (!string.IsNullOrEmpty(Global.Settings.GamedataPath)
                && Global.Settings.GamedataPath.Last() != '\\')
            {
                Global.Settings.GamedataPath += '\\';
            }

            SettingsFileHelper.Save(Constants.SettingsFileName);

            // Setting DialogResult closes the window when it was opened with ShowDialog.
            DialogResult = true;
        }

        private void Button_Click_1(object sender, System.Windows.RoutedEventArgs e)
        {
            using FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();

            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The text box and the setting get the same backslash-terminated value.
                GamedataPathTextBox.Text = folderBrowserDialog.SelectedPath + "\\";
                Global.Settings.GamedataPath = GamedataPathTextBox.Text;
            }
        }
    }
}
