// Stands in for the host program that embeds the editor: it creates the control in a window, hands
// it a render window and closes it. The render window, a plain text box, stands in for the host's
// renderer and shows what the editor tells it.
using System;
using System.Windows;
using WinForms = System.Windows.Forms;

namespace dordeTia.NPCEditor.Example
{
    public static class Program
    {
        /// <summary>
        /// No argument, a character file, or a character file and the gamedata folder.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var application = new Application { ShutdownMode = ShutdownMode.OnMainWindowClose };
            var window = new Window { Title = "NPC Editor", Width = 1280, Height = 720 };
            // MainWindow() registers its hot keys and unsaved-changes prompt on the main window.
            application.MainWindow = window;

            var editor = args.Length switch
            {
                0 => new MainWindow(),
                1 => new MainWindow(args[0]),
                _ => new MainWindow(args[0], args[1])
            };
            window.Content = editor;

            var renderWindow = new WinForms.TextBox { Multiline = true, ReadOnly = true, ScrollBars = WinForms.ScrollBars.Vertical };
            editor.OnVisualChange += (sender, e) => renderWindow.AppendText($"Visual: {((VisualChangeArgs)e).VisualName}\r\n");
            editor.OpenDialogEditor += (sender, e) => renderWindow.AppendText($"Dialog: {((DialogEditorArgs)e).DialogName}\r\n");
            editor.OnSave += (sender, e) => renderWindow.AppendText("Saved\r\n");
            editor.SetRenderWindow(renderWindow);

            window.Closed += (sender, e) => editor.CloseUserControl();
            application.Run(window);
        }
    }
}
