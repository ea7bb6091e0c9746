/*
 * Hosts the character editor as a user control whose DataContext is a ViewModel. It applies the
 * HandyControl theme, forwards the ViewModel's events to outside subscribers, and starts a
 * rich-presence client shared by all instances. The parameterless constructor reads the settings
 * file, may prompt for configuration, and wires the save/open/new hot keys and the unsaved-changes
 * prompt to the application's main window. The other two constructors skip all of that and load a
 * given character file right away.
 */
using DiscordRPC;
using HandyControl.Controls;
using HandyControl.Data;
using HandyControl.Themes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;

namespace dordeTia.NPCEditor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Static, so all instances share one connection. Constructors call Initialize only while
        /// IsInitialized is false, and CloseUserControl disposes this single shared client.
        /// </summary>
        public static DiscordRpcClient client = new DiscordRpcClient("YOUR_DISCORD_APPLICATION_ID");
        /// <summary>
        /// The timestamp is taken once, when the static fields are initialized, so elapsed time
        /// counts from then and not from each instance's creation.
        /// </summary>
        public static RichPresence presence = new RichPresence()
        {
            Timestamps = new Timestamps(DateTime.UtcNow),
            Details = "No file",
            State = "No character",
            Assets = new Assets()
            {
                LargeImageKey = "none",
                LargeImageText = "NPC Editor"
            }
        };

        /// <summary>
        /// Each accessor subscribes directly on the ViewModel in DataContext. Subscribing while
        /// DataContext holds no ViewModel throws NullReferenceException, and a later DataContext
        /// change leaves handlers on the old ViewModel.
        /// </summary>
        public event EventHandler OnSave
        {
            add
            {
                (this.DataContext as ViewModel).OnSave += value;
            }
            remove
            {
                (this.DataContext as ViewModel).OnSave -= value;
            }
        }

        public event EventHandler OpenDialogEditor
        {
            add
            {
                (this.DataContext as ViewModel).DialogEditorOpen += value;
            }
            remove
            {
                (this.DataContext as ViewModel).DialogEditorOpen -= value;
            }
        }

        public event EventHandler OnVisualChange
        {
            add
            {
                (this.DataContext as ViewModel).OnVisualChange += value;
            }
            remove
            {
                (this.DataContext as ViewModel).OnVisualChange -= value;
            }
        }

        /// <summary>
        /// Any earlier preview is removed first, so the area holds a single WindowsFormsHost
        /// wrapping the given WinForms control.
        /// </summary>
        public void SetRenderWindow(System.Windows.Forms.Control renderWindow)
        {
            this.PreviewArea.Children.Clear();
            this.PreviewArea.Children.Add(new WindowsFormsHost() { Child = renderWindow });
        }

        /// <summary>
        /// These are merged into the application's resources, not this control's, so every
        /// constructor call adds another copy of both dictionaries.
        /// </summary>
        private void LoadHandyResources()
        {
            var HCControls = new ResourceDictionary();
            var HCTheme = new ResourceDictionary();
            HCControls.Source = new Uri("pack://application:,,,/HandyControl;component/Themes/SkinDefault.xaml", UriKind.Absolute);
            HCTheme.Source = new Uri("pack://application:,,,/HandyControl;component/Themes/Theme.xaml", UriKind.Absolute);
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(HCControls);
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(HCTheme);
        }

        /// <summary>
        /// Theme.xaml is merged again after the skin. In WPF the last merged dictionary wins a key
        /// lookup, so its resources sit above the skin just added. The skin is also merged into
        /// this control's own resources.
        /// </summary>
        public void UpdateSkin(SkinType skin)
        {
            SharedResourceDictionary.SharedDictionaries.Clear();

            System.Windows.Application.Current.Resources.MergedDictionaries.Add(HandyControl.Tools.ResourceHelper.GetSkin(skin));

            // update here to fix incompletely updated components (like color picker)
            this.Resources.MergedDictionaries.Add(HandyControl.Tools.ResourceHelper.GetSkin(skin));
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri("pack://application:,,,/HandyControl;component/Themes/Theme.xaml") });
            System.Windows.Application.Current.MainWindow?.OnApplyTemplate();

            // Dark uses RGB 45,45,48 for this control's own background; any other skin gets white.
            if (skin == SkinType.Dark)
                this.Background = new SolidColorBrush(Color.FromRgb(45, 45, 48));
            else
                this.Background = Brushes.White;
        }

        /// <summary>
        /// A failure in loading the settings or applying the skin lands in the outer catch. That
        /// catch falls back to the default skin and offers to open the settings dialog.
        /// </summary>
        private void LoadSettingsFile()
        {
            try
            {
                Global.Settings = SettingsFileHelper.Load(Constants.SettingsFileName);

                if (Global.Settings.DarkThemeEnabled)
                {
                    UpdateSkin(SkinType.Dark);
                }
                else
                {
                    UpdateSkin(SkinType.Default);
                }

                // The settings were read, so an error of Init is shown as it is.
                try
                {
                    (this.DataContext as ViewModel).Init();
                }
                catch (Exception e)
                {
                    Growl.Error(e.Message);
                }
            }
            catch
            {
                UpdateSkin(SkinType.Default);
                Growl.Ask(new GrowlInfo()
                {
                    Message = "Can't find settings file.\nConfigure settings now?",
                    CancelStr = "Cancel",
                    ConfirmStr = "Configure",
                    ActionBeforeClose = isConfirmed =>
                    {
                        // Returning true lets the notice close whether or not the user confirmed.
                        // Init runs only after the settings dialog returns true.
                        if (isConfirmed)
                        {
                            var settingsWindow = new SettingsWindow(this);
                            settingsWindow.ShowDialog();
                            if (settingsWindow.DialogResult == true)
                            {
                                Growl.Clear();
                                (this.DataContext as ViewModel).Init();
                            }
                        }

                        return true;
                    }
                });
            }
        }

        /// <summary>
        /// This handler is subscribed to the application's main window by the parameterless
        /// constructor only. With no pending changes, the close goes ahead without a prompt.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if ((this.DataContext as ViewModel).ChangesCount > 0)
            {
                MessageBoxResult result = HandyControl.Controls.MessageBox.Show(new MessageBoxInfo()
                {
                    Message = "You have unsaved changes, want to save them before exiting?",
                    Caption = "Exit",
                    Button = MessageBoxButton.YesNoCancel,
                    IconBrushKey = ResourceToken.AccentBrush,
                    IconKey = ResourceToken.AskGeometry
                });

                // Any result outside the three cases leaves e.Cancel unchanged.
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        (this.DataContext as ViewModel).SaveFile();
                        // A save that failed or was cancelled leaves the changes, and the editor open.
                        e.Cancel = (this.DataContext as ViewModel).ChangesCount > 0;
                        break;

                    case MessageBoxResult.No:
                        e.Cancel = false;
                        break;

                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
        }

        private void RegisterHotKeys()
        {
            // The bindings go on Application.Current.MainWindow so the shortcuts act anywhere in
            // that window, not only when this control has focus. Ctrl+S runs SaveFileCommand,
            // Ctrl+O runs LoadFileCommand and Ctrl+N runs NewFileCommand.
            System.Windows.Application.Current.MainWindow.InputBindings.Add(new InputBinding((this.DataContext as ViewModel).SaveFileCommand, new KeyGesture(Key.S, ModifierKeys.Control)));
            System.Windows.Application.Current.MainWindow.InputBindings.Add(new InputBinding((this.DataContext as ViewModel).LoadFileCommand, new KeyGesture(Key.O, ModifierKeys.Control)));
            System.Windows.Application.Current.MainWindow.InputBindings.Add(new InputBinding((this.DataContext as ViewModel).NewFileCommand, new KeyGesture(Key.N, ModifierKeys.Control)));
        }

        public MainWindow()
        {
            InitializeComponent();

            LoadHandyResources();
            LoadSettingsFile();

            // Registering the code-page provider makes legacy Windows code pages available to
            // Encoding.GetEncoding.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

            // Only the first instance initializes the shared client; later ones reuse it with its
            // existing presence.
            if (!client.IsInitialized)
            {
                client.Initialize();
                client.SetPresence(presence);
            }

            System.Windows.Application.Current.MainWindow.Closing += Window_Closing;
            RegisterHotKeys();
        }

        /// <summary>
        /// Skips the settings file, hot keys and closing prompt. Init is called before TryLoad
        /// opens the given file.
        /// </summary>
        public MainWindow(string filepath)
        {
            InitializeComponent();

            LoadHandyResources();

            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

            if (!client.IsInitialized)
            {
                client.Initialize();
                client.SetPresence(presence);
            }

            (this.DataContext as ViewModel).Init();
            (this.DataContext as ViewModel).TryLoad(filepath);
        }

        public MainWindow(string characterFilepath, string gamedataFilepath)
        {
            InitializeComponent();

            LoadHandyResources();

            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

            if (!client.IsInitialized)
            {
                client.Initialize();
                client.SetPresence(presence);
            }

            // Global.Settings is not loaded by this constructor, so it must already hold an
            // object. The given game data path overrides its stored value before Init runs.
            Global.Settings.GamedataPath = gamedataFilepath;
            (this.DataContext as ViewModel).Init();
            (this.DataContext as ViewModel).TryLoad(characterFilepath);
        }

        /// <summary>
        /// Disposes the static client shared by all instances.
        /// </summary>
        public void CloseUserControl()
        {
            client.Dispose();
        }

        /// <summary>
        /// Opens the About window modally.
        /// </summary>
        private void SideMenuItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            AboutWindow window = new AboutWindow();
            window.ShowDialog();
        }

        /// <summary>
        /// Follows the same path as the prompt in LoadSettingsFile: notices are cleared and Init
        /// reruns only when the dialog returns true.
        /// </summary>
        private void SideMenuItem_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            var settingsWindow = new SettingsWindow(this);
            settingsWindow.ShowDialog();
            if (settingsWindow.DialogResult == true)
            {
                Growl.Clear();
                (this.DataContext as ViewModel).Init();
            }
        }
    }
}
