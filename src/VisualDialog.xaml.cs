/*
 * Window for choosing a character model from two lists: category folders under gamedata
 * meshes\actors and the model file names inside the chosen category. Given an existing visual
 * path, the second constructor preselects and scrolls to its category and model when both are
 * found. After the button handler closes the window with a true result, Filepath rebuilds a
 * relative actors path from the selection.
 */
using HandyControl.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace dordeTia.NPCEditor {
    public partial class VisualDialog : GlowWindow {
        private VisualDialogViewModel viewModel = new VisualDialogViewModel();
        /// <summary>
        /// Unlike the sound dialog, a path must have exactly three sections, with the category at
        /// index 1 and the model at index 2.
        /// </summary>
        private const int SectionsCount = 3;
        private const int CategoryIndex = 1;
        private const int ModelIndex = 2;

        public VisualDialog() {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.Init();
        }

        public VisualDialog(string visualPath) : this() {
            // For example actors\stalker\bandit_1 yields category stalker and model bandit_1,
            // while a four-part path preselects nothing.
            var parts = visualPath.Split('\\');
            if (parts.Length == SectionsCount && viewModel.CategoryList.Contains(parts.ElementAt(CategoryIndex))) {
                // Setting CurrentCategory reloads ModelList from that folder before the model
                // check below.
                viewModel.CurrentCategory = parts.ElementAt(CategoryIndex);
                CategoryListBox.ScrollIntoView(viewModel.CurrentCategory);
                if (viewModel.ModelList.Contains(parts.ElementAt(ModelIndex))) {
                    viewModel.CurrentModel = parts.ElementAt(ModelIndex);
                    ModelListBox.ScrollIntoView(viewModel.CurrentModel);
                    ModelListBox.Focus();
                } else {
                    CategoryListBox.Focus();
                }
            }
        }

        public string Filepath {
            get {
                if (viewModel.CurrentCategory != null && viewModel.CurrentModel != null) {
                    // Model names are stored without an extension, so the result has none, e.g.
                    // actors\stalker\bandit_1.
                    return "actors\\" + viewModel.CurrentCategory + "\\" + viewModel.CurrentModel;
                } else {
                    return "actors\\";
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
