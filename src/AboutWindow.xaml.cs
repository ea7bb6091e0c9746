using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using HandyControl.Controls;


namespace dordeTia.NPCEditor
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>

    public partial class AboutWindow : GlowWindow
    {

        public AboutWindow()
        {
            InitializeComponent();
            Date.Text = $"© 2014 - {DateTime.Now.Year} Bluefield Works";
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute hands the URI to the system shell, so it opens in the default
            // browser.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
    }
}
