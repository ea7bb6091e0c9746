/*
 * View model that exposes the global settings to bindings, reading and writing Global.Settings
 * directly with no copy of its own.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace dordeTia.NPCEditor
{
    /// <summary>
    /// Visual model for SettingsWindow
    /// </summary>
    public class SettingsWindowViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Neither property setter below calls this, so listeners hear of changes only through
        /// explicit calls.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
           => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public string GamedataPath
        {
            get => Global.Settings.GamedataPath;
            set => Global.Settings.GamedataPath = value;
        }

        public bool DarkThemeEnabled { get => Global.Settings.DarkThemeEnabled; set => Global.Settings.DarkThemeEnabled = value; }
    }
}
