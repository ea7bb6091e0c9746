/*
 * Backs the NPC editor's main window: it owns the loaded CharacterFile, the character list the
 * view shows, the selected character and a PropertyController wrapping it, and exposes each
 * editing action as a Prism command. The shown list is either the file's own Characters collection
 * or a filtered copy made by SearchCharacter, and the add, duplicate and delete paths keep both in
 * step. MainChangesCounter is rebuilt on load or new file and committed on save, so ChangesCount
 * counts unsaved edits. Init creates the icon map, so icons appear only after it runs. Rich
 * presence goes out through the DiscordRPC client held by MainWindow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Xml;
using DiscordRPC;
using DiscordRPC.Message;
using HandyControl.Controls;
using HandyControl.Data;
using Microsoft.Win32;
using NAudio.Vorbis;
using NAudio.Wave;
using Prism.Commands;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using MessageBox = HandyControl.Controls.MessageBox;

namespace dordeTia.NPCEditor
{
    class ViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised with DialogEditorArgs carrying the chosen dialog name; the view decides how to
        /// open it.
        /// </summary>
        public event EventHandler DialogEditorOpen;
        public event EventHandler OnSave;
        /// <summary>
        /// Raised with VisualChangeArgs naming the new visual, both on selection and after
        /// SetVisual.
        /// </summary>
        public event EventHandler OnVisualChange;

        /// <summary>
        /// Either the same object as file.Characters or a filtered copy from SearchCharacter;
        /// AddCharacter and DuplicateCharacter compare references to tell which.
        /// </summary>
        private ObservableCollection<Character> charactersCollection;

        #region Commands
        public DelegateCommand<IList> DeleteCharacterCommand { get; }
        public DelegateCommand<IList> DeletePropertyCommand { get; }
        public DelegateCommand<IList> RemoveIncludeCommand { get; }
        public DelegateCommand<Character> DuplicateCharacterCommand { get; }
        public DelegateCommand<Character> AddCharacterCommand { get; }
        public DelegateCommand<object> OpenDialogEditorCommand { get; }
        public DelegateCommand<object> AddSubpropertyCommand { get; }
        public DelegateCommand<object> AddPropertyCommand { get; }
        public DelegateCommand SearchCharacterCommand { get; }
        public DelegateCommand BrowseIncludeCommand { get; }
        public DelegateCommand AddIncludeCommand { get; }
        public DelegateCommand<string> PlaySoundCommand { get; }
        public ICommand SetSoundConfigCommand { get; }
        public ICommand SaveFileAsCommand { get; }
        public ICommand SetVisualCommand { get; }
        public ICommand LoadFileCommand { get; }
        public ICommand SaveFileCommand { get; }
        public ICommand NewFileCommand { get; }
        #endregion

        /// <summary>
        /// Rebuilt on every SelectedCharacter assignment, so it always wraps the current selection,
        /// including null.
        /// </summary>
        private PropertyController characterProperties;
        private IncludeItem selectedIncludeItem;
        private Character selectedCharacter;

        #region Editor
        /// <summary>
        /// Icon checks this before touching iconsMap, which stays null until Init creates it.
        /// </summary>
        private bool isImageMapLoaded;
        private string textForSearch;
        private CharacterFile file;

        private ImageMap iconsMap;
        #endregion
        

        /// <summary>
        /// Starts with an empty CharacterFile and binds the shown list to its Characters; Init is a
        /// separate step.
        /// </summary>
        public ViewModel()
        {
            file = new CharacterFile();
            charactersCollection = file.Characters;

            DeleteCharacterCommand = new DelegateCommand<IList>(DeleteCharacter);
            DeletePropertyCommand = new DelegateCommand<IList>(DeleteProperty);
            RemoveIncludeCommand = new DelegateCommand<IList>(RemoveInclude);
            DuplicateCharacterCommand = new DelegateCommand<Character>(DuplicateCharacter);
            OpenDialogEditorCommand = new DelegateCommand<object>(OpenDialogEditor);
            AddSubpropertyCommand = new DelegateCommand<object>(AddSubproperty);
            AddCharacterCommand = new DelegateCommand<Character>(AddCharacter);
            AddPropertyCommand = new DelegateCommand<object>(AddProperty);
            SearchCharacterCommand = new DelegateCommand(SearchCharacter);
            SetSoundConfigCommand = new DelegateCommand(SetSoundConfig);
            BrowseIncludeCommand = new DelegateCommand(BrowseInclude);
            AddIncludeCommand = new DelegateCommand(AddInclude);
            SaveFileAsCommand = new DelegateCommand(SaveFileAs);
            PlaySoundCommand = new DelegateCommand<string>(PlaySound);
            SetVisualCommand = new DelegateCommand(SetVisual);
            SaveFileCommand = new DelegateCommand(SaveFile);
            LoadFileCommand = new DelegateCommand(LoadFile);
            NewFileCommand = new DelegateCommand(NewFile);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false on bad XML or a missing file or folder so Init can try the next file. A
        /// NotSupportedException still returns true after a warning, which stops the fallback.
        /// </summary>
        private bool TryLoadIcons(string iconsFilename)
        {
            try
            {
                iconsMap.Load(Global.Settings.GamedataPath, iconsFilename);
                return true;
            }
            catch (XmlException) { }
            catch (DirectoryNotFoundException) { }
            catch (FileNotFoundException) { }
            catch (NotSupportedException)
            {
                Growl.Warning("Icon display is not supported");
                return true;
            }
            return false;
        }

        /// <summary>
        /// With no gamedata folder, IconsMap stays null and isImageMapLoaded false, so Icon returns
        /// null for every character. Otherwise the portraits file is tried first and the unique
        /// file only if that fails.
        /// </summary>
        public void Init()
        {
            if (!Directory.Exists(Global.Settings.GamedataPath))
                Growl.Fatal($"Folder \"{Global.Settings.GamedataPath}\" isn't exist");
            else
            {
                IconsMap = new ImageMap();
                OnPropertyChanged(nameof(IconsMap));
                isImageMapLoaded = TryLoadIcons(Constants.PortretsFilename);
                if (!isImageMapLoaded)
                    isImageMapLoaded = TryLoadIcons(Constants.UniqueFilename);
            }

            // Runs in both branches, so presence shows "No file" even when the gamedata folder is
            // missing.
            UpdateRichPresence();
        }
        # region Counters

        public ChangesCounter MainChangesCounter { get; set; } = new ChangesCounter();

        /// <summary>
        /// Registers every character, its properties and its includes with a freshly reset counter,
        /// then commits, so the loaded state becomes the baseline and later edits count as changes.
        /// </summary>
        private void AddForTrace()
        {
            MainChangesCounter.Reset();
            foreach (var character in charactersCollection)
            {
                MainChangesCounter.AddForTrace(character);
                foreach (var characterProperty in character.Properties)
                    MainChangesCounter.AddForTrace(characterProperty);

                foreach (var include in character.Includes)
                    MainChangesCounter.AddForTrace(include);
            }
            MainChangesCounter.CommitAllChanges();
            OnPropertyChanged(nameof(ChangesCount));
        }
        #endregion

        #region File Managment

        /// <summary>
        /// The display name is the text after the last backslash, for example "C:\data\npc.xml"
        /// gives "npc.xml". On an XmlException the repair only runs later, inside the growl
        /// callback, once the user picks Fix, so the shared steps at the end of this method have
        /// already run and the callback refreshes Filepath and the counter again.
        /// </summary>
        public void TryLoad(string filepath)
        {
            string filename = filepath.Split('\\').Last();
            try
            {
                file.Load(filepath);
                Growl.Success($"File \"{filename}\" loaded successfully");
            }
            catch (XmlException)
            {
                // ActionBeforeClose returns true in both cases, so the growl closes whether the
                // user fixes or cancels.
                Growl.Ask(new GrowlInfo { Message = $"Failed to load \"{filename}\" config file. Try to fix this problem?", CancelStr = "Cancel", ConfirmStr = "Fix", ActionBeforeClose = isConfirmed =>
                {
                    if (isConfirmed)
                    {
                        try
                        {
                            XmlFileFixer.RemoveIncorrectComments(filepath);
                            // The file is read again after the bad comments are removed; any
                            // failure in either step ends in the error growl.
                            file.Load(filepath);
                            Growl.Success($"File \"{filename}\" fixed successfully");
                            OnPropertyChanged(nameof(Filepath));
                            AddForTrace();
                        }
                        catch (Exception)
                        {
                            Growl.Error($"Failed to fix file \"{filename}\"");
                        }
                    }

                    return true;
                }});
            }
            catch (IOException)
            {
                Growl.Error($"Failed to open file \"{filename}\"");
            }
            // Runs after a successful load and after both handled failures, so the view is rebound
            // and the search filter is dropped in every case.
            charactersCollection = file.Characters;
            AddForTrace();
            OnPropertyChanged(nameof(Characters));
            OnPropertyChanged(nameof(Filepath));
            UpdateRichPresence();
        }
        /// <summary>
        /// TryLoad runs only when the dialog returns true; cancelling leaves the current file
        /// untouched.
        /// </summary>
        public void LoadFile()
        {
            OpenFileDialog fileDialog = new OpenFileDialog
            {
                Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*",
                FilterIndex = 0,
                RestoreDirectory = true,
                InitialDirectory = $"{Global.Settings.GamedataPath}configs\\gameplay\\"
            };
            if (fileDialog.ShowDialog() == true)
            {
                TryLoad(fileDialog.FileName);
            }
        }

        /// <summary>
        /// Expects characterProperties to match selectedCharacter, which the SelectedCharacter
        /// setter ensures by rebuilding it before calling here.
        /// </summary>
        public void UpdateRichPresence()
        {
            if (string.IsNullOrEmpty(file.Filepath))
                MainWindow.presence.Details = "No file";
            else
                MainWindow.presence.Details = file.Filepath.Split('\\').Last();

            if (selectedCharacter != null)
            {
                MainWindow.presence.State = selectedCharacter.Id;

                // A Community or Icon value over 32 UTF-8 bytes is replaced by fallback keys; a
                // shorter one is lowercased for the key and kept as typed for the text, so
                // "Stalker" gives key "stalker".
                if (Encoding.UTF8.GetByteCount(characterProperties.Community) > 32)
                {
                    MainWindow.presence.Assets.SmallImageKey = "none_community";
                    MainWindow.presence.Assets.SmallImageText = "unknown";
                }
                else
                {
                    MainWindow.presence.Assets.SmallImageKey = characterProperties.Community.ToLower();
                    MainWindow.presence.Assets.SmallImageText = characterProperties.Community;
                }

                if (Encoding.UTF8.GetByteCount(characterProperties.Icon) > 32)
                {
                    MainWindow.presence.Assets.LargeImageKey = "none";
                    MainWindow.presence.Assets.LargeImageText = "unknown";
                }
                else
                {
                    MainWindow.presence.Assets.LargeImageKey = characterProperties.Icon.ToLower();
                    MainWindow.presence.Assets.LargeImageText = characterProperties.Icon;
                }
            }
            else
            {
                MainWindow.presence.State = "No character";
                MainWindow.presence.Assets.SmallImageKey = "none_community";
                MainWindow.presence.Assets.SmallImageText = "Unknown community";
                MainWindow.presence.Assets.LargeImageKey = "none";
                MainWindow.presence.Assets.LargeImageText = "NPC Editor";
            }
            MainWindow.client.SetPresence(MainWindow.presence);
        }

        /// <summary>
        /// Only Yes proceeds; No and Cancel both leave the file as it is.
        /// </summary>
        public void NewFile()
        {
            if (MessageBox.Show(new MessageBoxInfo
            {
                Message = "All unsaved data will be lost. Are you sure you want to create a new file?",
                Caption = "New file",
                Button = MessageBoxButton.YesNoCancel,
                IconBrushKey = ResourceToken.AccentBrush,
                IconKey = ResourceToken.AskGeometry
            }) == MessageBoxResult.Yes)
            {
                file.Reset();
                // The list shown becomes the file's own again, as after loading.
                charactersCollection = file.Characters;
                OnPropertyChanged(nameof(Characters));
                OnPropertyChanged(nameof(Filepath));
                UpdateRichPresence();
                Growl.Success("New file created successfully");
                // Reset followed by commit with nothing registered leaves no pending changes for
                // the empty file.
                MainChangesCounter.Reset();
                MainChangesCounter.CommitAllChanges();
                OnPropertyChanged(nameof(ChangesCount));
            }
        }

        /// <summary>
        /// A file with no path yet goes through SaveFileAs. Here only UnauthorizedAccessException
        /// is caught; other exceptions from file.Save leave this method.
        /// </summary>
        public void SaveFile()
        {
            if (String.IsNullOrEmpty(Filepath)) SaveFileAs();
            else
            {
                try
                {
                    file.Save(Filepath);
                    Growl.Success($"File \"{Filepath.Split('\\').Last()}\" saved successfully");
                    // Committing after a successful write makes ChangesCount drop back to the
                    // saved state.
                    MainChangesCounter.CommitAllChanges();
                    OnPropertyChanged(nameof(ChangesCount));
                    OnPropertyChanged(nameof(Characters));
                    OnSave?.Invoke(this, null);
                }
                catch (UnauthorizedAccessException)
                {
                    Growl.Error($"Access denied to file \"{Filepath.Split('\\').Last()}\"");
                }
            }
        }

        /// <summary>
        /// Filepath is assigned only after file.Save returns, so a failed save keeps the previous
        /// path. Any exception is caught here and shown as one generic error.
        /// </summary>
        public void SaveFileAs()
        {
            SaveFileDialog fileDialog = new SaveFileDialog
            {
                Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*",
                FilterIndex = 0,
                RestoreDirectory = true
            };
            if (fileDialog.ShowDialog() == true)
            {
                try
                {
                    file.Save(fileDialog.FileName);
                    file.Filepath = fileDialog.FileName;
                    OnPropertyChanged(nameof(Filepath));
                    Growl.Success($"File saved successfully as \"{fileDialog.SafeFileName}\"");
                    MainChangesCounter.CommitAllChanges();
                    OnPropertyChanged(nameof(ChangesCount));
                    OnSave?.Invoke(this, null);
                    OnPropertyChanged(nameof(Characters));
                }
                catch
                {
                    Growl.Error("Can't save this config file");
                }
            }
        }
        #endregion

        #region Additional
        /// <summary>
        /// Needs a selected character and the voice folder under gamedata; the dialog starts from
        /// the current value and writes back only on OK.
        /// </summary>
        public void SetSoundConfig()
        {
            if (selectedCharacter == null) return;
            
            if (!Directory.Exists($"{Global.Settings.GamedataPath}sounds\\characters_voice\\"))
            {
                Growl.Error($"Can't find \"{Global.Settings.GamedataPath}sounds\\characters_voice\\\"");
                return;
            }

            SoundConfigDialog configDialog = new SoundConfigDialog(Properties.SoundConfig);
            if (configDialog.ShowDialog() == true)
            {
                Properties.SoundConfig = configDialog.Filepath;
                // Re-raising Properties makes its getter refresh presence, Icon and ChangesCount.
                OnPropertyChanged(nameof(Properties));
            }
        }

        /// <summary>
        /// Works like SetSoundConfig but checks the actors mesh folder and also announces the new
        /// visual through OnVisualChange.
        /// </summary>
        public void SetVisual()
        {
            if (selectedCharacter == null) return;
            if (!Directory.Exists($"{Global.Settings.GamedataPath}meshes\\actors\\"))
            {
                Growl.Error($"Can't find \"{Global.Settings.GamedataPath}meshes\\actors\\\"");
                return;
            }

            VisualDialog visualDialog = new VisualDialog(Properties.Visual);
            if (visualDialog.ShowDialog() == true)
            {
                Properties.Visual = visualDialog.Filepath;
                // Properties returns characterProperties here, so the name read back is the one
                // just assigned.
                VisualChangeArgs args = new VisualChangeArgs { VisualName = characterProperties.Visual };
                OnVisualChange?.Invoke(this, args);
                OnPropertyChanged(nameof(Properties));
            }
        }
        #endregion

        #region Characters control methods

        /// <summary>
        /// Builds a character with a fixed default property set. Change plus AddForTrace before
        /// insertion makes the counter count it as a new edit. With a reference character at index
        /// 3 the new one goes to index 4; with null it is appended.
        /// </summary>
        private void AddCharacter(Character character)
        {
            Character character_new = new Character("new_character") { IsTeamDefault = true };

            character_new.Properties.Add(new CharacterProperty(Constants.Name, "GENERATE_NAME_stalker"));
            character_new.Properties.Add(new CharacterProperty(Constants.Icon, "ui_inGame2_neutral_1"));
            var map_icon = new CharacterProperty(Constants.MapIcon);
            // Map icon and money are nested: their fields sit as subnodes that point back to their
            // parent property.
            map_icon.Subproperties.Add(new CharacterPropertyNode(Constants.X, map_icon) { Value = "1" });
            map_icon.Subproperties.Add(new CharacterPropertyNode(Constants.Y, map_icon) { Value = "0" });
            character_new.Properties.Add(map_icon);
            character_new.Properties.Add(new CharacterProperty(Constants.Biography, string.Empty));
            character_new.Properties.Add(new CharacterProperty(Constants.Class, string.Empty));
            character_new.Properties.Add(new CharacterProperty(Constants.Community, "stalker"));
            character_new.Properties.Add(new CharacterProperty(Constants.Terrain, "stalker_terrain"));
            character_new.Properties.Add(new CharacterProperty(Constants.SoundConfig, @"characters_voice\human_01\stalker\"));
            character_new.Properties.Add(new CharacterProperty(Constants.Rank, "0"));
            character_new.Properties.Add(new CharacterProperty(Constants.Reputation, "0"));
            var money_node = new CharacterProperty(Constants.Money);
            money_node.Subproperties.Add(new CharacterPropertyNode(Constants.Minimal, money_node) { Value = "0" });
            money_node.Subproperties.Add(new CharacterPropertyNode(Constants.Maximal, money_node) { Value = "0" });
            money_node.Subproperties.Add(new CharacterPropertyNode(Constants.Infinitive, money_node) { Value = "0" });
            character_new.Properties.Add(money_node);
            character_new.Properties.Add(new CharacterProperty(Constants.Visual, @"actors\stalker_neutral\stalker_neutral_1"));
            character_new.Properties.Add(new CharacterProperty(Constants.Supplies, "\t[spawn] \\n\n"));
            character_new.Change();
            MainChangesCounter.AddForTrace(character_new);
            if (character != null)
            {
                int index = file.Characters.IndexOf(character);
                file.Characters.Insert(index + 1, character_new);
            }
            else
                file.Characters.Add(character_new);
            // After a search the list shown is a filtered copy, so the new character goes there too.
            if (charactersCollection != file.Characters)
                charactersCollection.Insert(character != null ? charactersCollection.IndexOf(character) + 1 : charactersCollection.Count, character_new);

            OnPropertyChanged(nameof(ChangesCount));
        }

        /// <summary>
        /// An Id of 127 or more characters is rejected before "_1" is appended. The clone is marked
        /// changed and registered, then renamed, so "bandit" becomes "bandit_1" placed right after
        /// the original.
        /// </summary>
        public void DuplicateCharacter(Character character)
        {
            if (character != null)
            {
                if (character.Id.Length >= 127)
                {
                    Growl.Error("Character ID is too long. Shorten the identifier to duplicate");
                    return;
                }
                int index = file.Characters.IndexOf(character);
                Character character_new = character.Clone() as Character;
                character_new.Change();
                MainChangesCounter.AddForTrace(character_new);
                character_new.Id += "_1";
                file.Characters.Insert(index + 1, character_new);
                // After a search the list shown is a filtered copy, so the copy goes there too.
                if (charactersCollection != file.Characters)
                    charactersCollection.Insert(charactersCollection.IndexOf(character) + 1, character_new);
                OnPropertyChanged(nameof(ChangesCount));
            }
        }

        /// <summary>
        /// The caption names the single character by Id or counts several, for example "3
        /// characters", and is reused in the success message.
        /// </summary>
        public void DeleteCharacter(IList selectedCharacters)
        {
            if (selectedCharacters == null) return;
            if (selectedCharacters.Count > 0)
            {
                string caption = "";
                if (selectedCharacters.Count > 1)
                    caption += $"{selectedCharacters.Count} characters";
                else if (selectedCharacters.Count == 1)
                    caption += $"\"{(selectedCharacters[0] as Character).Id}\" character";

                if (MessageBox.Show(new MessageBoxInfo
                {
                    Message = $"Are you sure you want to permanently delete {caption}?",
                    Caption = "Delete character",
                    Button = MessageBoxButton.YesNo,
                    IconBrushKey = ResourceToken.AccentBrush,
                    IconKey = ResourceToken.AskGeometry
                }) == MessageBoxResult.Yes)
                {
                    for (int i = selectedCharacters.Count - 1; i >= 0; i--)  //Count of selected items changes every iteration
                    {
                        file.Characters.Remove(selectedCharacters[i] as Character);
                        // The filtered list is only touched while search text is set; otherwise
                        // the shown list is file.Characters and the first Remove covers it.
                        if (!String.IsNullOrEmpty(textForSearch))
                            charactersCollection.Remove(selectedCharacters[i] as Character);
                    }

                    // Raising Characters also raises ChangesCount through that getter.
                    OnPropertyChanged(nameof(Characters));
                    Growl.Success($"{caption} have been successfully removed");
                }
            }
        }

        /// <summary>
        /// The property name comes from the command parameter's ToString and its value starts as
        /// the placeholder "value".
        /// </summary>
        public void AddProperty(object propertyName)
        {
            if (selectedCharacter != null)
            {
                selectedCharacter.Properties.Add(new CharacterProperty(propertyName.ToString(), "value"));
                OnPropertyChanged(nameof(Properties));
            }
        }

        public void AddSubproperty(object property)
        {
            if (property != null)
            {
                // A top-level property gets the new node at the end of its own subnodes.
                if (property is CharacterProperty)
                {
                    (property as CharacterProperty).Subproperties.Add(new CharacterPropertyNode("new_property", property as CharacterProperty));
                }
                else if (property is CharacterPropertyNode)
                {
                    // For a subnode the new sibling is inserted under that node's parent.
                    var parent_property = (property as CharacterPropertyNode).Parent;
                    int index = parent_property.Subproperties.IndexOf(property as CharacterPropertyNode);
                    // The new node goes right after the selected one under the same parent.
                    parent_property.Subproperties.Insert(index + 1, new CharacterPropertyNode("new_property", parent_property));
                }
            }
        }

        /// <summary>
        /// Removes from the end so the selection list can shrink during removal without skipping
        /// items; nulls or missing properties are left to Remove.
        /// </summary>
        public void DeleteProperty(IList properties)
        {
            if (selectedCharacter != null)
            {
                if (properties != null)
                {
                    for (int i = properties.Count - 1; i >= 0; i--)
                        selectedCharacter.Properties.Remove(properties[i] as CharacterProperty);
                    OnPropertyChanged(nameof(Properties));
                }
            }
        }

        public void AddInclude()
        {
            if (selectedCharacter != null)
            {
                // Adds a placeholder include line for the user to edit.
                selectedCharacter.Includes.Add(new IncludeItem("#include \" \""));
            }
        }

        public void RemoveInclude(IList selectedIncludes)
        {
            if (selectedCharacter != null)
            {
                if (selectedIncludes != null)
                {
                    for (int i = selectedIncludes.Count - 1; i >= 0; i--)
                        selectedCharacter.Includes.Remove(selectedIncludes[i] as IncludeItem);
                    // Marking the character changed makes the removal show up in ChangesCount.
                    selectedCharacter.Change();
                    OnPropertyChanged(nameof(ChangesCount));
                    OnPropertyChanged(nameof(Includes));
                }
            }
        }

        /// <summary>
        /// Each chosen file becomes a line such as #include "gameplay\npc.xml". SafeFileNames holds
        /// names without folders, so every include points directly under gameplay.
        /// </summary>
        public void BrowseInclude()
        {
            if (selectedCharacter == null) return;
            if (!Directory.Exists($"{Global.Settings.GamedataPath}configs\\gameplay"))
            {
                Growl.Error($"Can not found \"{Global.Settings.GamedataPath}configs\\gameplay\"");
                return;
            }
            OpenFileDialog fileDialog = new OpenFileDialog
            {
                Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*",
                FilterIndex = 0,
                RestoreDirectory = true,
                InitialDirectory = $"{Global.Settings.GamedataPath}configs\\gameplay",
                Multiselect = true
            };
            if (fileDialog.ShowDialog() == true)
            {
                foreach (var filename in fileDialog.SafeFileNames)
                    selectedCharacter.Includes.Add(new IncludeItem($"#include \"gameplay\\{filename}\""));
                selectedCharacter.Change();
                OnPropertyChanged(nameof(ChangesCount));
            }
        }

        public void OpenDialogEditor(object selectedDialogName)
        {
            if (selectedCharacter == null) return;
            if (selectedDialogName != null)
            {
                DialogEditorArgs args = new DialogEditorArgs();
                // The selected item is read as a CharacterProperty whose Value is taken as the
                // dialog name.
                args.DialogName = (selectedDialogName as CharacterProperty).Value;
                DialogEditorOpen?.Invoke(this, args);
            }
        }

        /// <summary>
        /// Finds the cropped image whose ElementId equals the selected character's Icon value; it
        /// is null with no selection, no loaded map or no match.
        /// </summary>
        public CroppedBitmap Icon
        {
            get
            {
                if (selectedCharacter != null)
                {
                    if (isImageMapLoaded)
                    {
                        if (iconsMap.ImageMapElements.Any(icon => icon.ElementId == characterProperties.Icon))
                            return iconsMap.ImageMapElements.Where(icon => icon.ElementId == characterProperties.Icon).FirstOrDefault().CroppedImage;
                    }
                    return null;
                }
                return null;
            }
        }

        public IncludeItem SelectedInclude
        {
            get { return selectedIncludeItem; }
            set
            {
                selectedIncludeItem = value;
                OnPropertyChanged(nameof(IncludeFilePreview));
            }
        }

        /// <summary>
        /// Reads the selected include's file from gamedata configs joined with the include's Path.
        /// A missing file or any read error gives an empty string rather than an exception.
        /// </summary>
        public string IncludeFilePreview
        {
            get
            {
                try
                {
                    if (selectedIncludeItem == null) return String.Empty;
                    if (!System.IO.File.Exists($"{Global.Settings.GamedataPath}\\configs\\{selectedIncludeItem.Path}")) return String.Empty;
                    using (StreamReader sr = new StreamReader($"{Global.Settings.GamedataPath}\\configs\\{selectedIncludeItem.Path}"))
                    {
                        return sr.ReadToEnd();
                    }
                }
                catch (Exception)
                {
                    return "";
                }

            }
        }

        /// <summary>
        /// Only stores the text; the shown list changes when SearchCharacter runs.
        /// </summary>
        public string TextForSearch
        {
            get { return textForSearch; }
            set
            {
                textForSearch = value;

            }
        }

        /// <summary>
        /// Matches by case-sensitive substring of Id into a new collection; empty text restores the
        /// file's own list.
        /// </summary>
        public void SearchCharacter()
        {
            if (!String.IsNullOrEmpty(textForSearch))
                charactersCollection = new ObservableCollection<Character>(file.Characters.Where(s => s.Id.Contains(textForSearch)));
            else
                charactersCollection = file.Characters;
            OnPropertyChanged(nameof(Characters));
        }

        #endregion
        #region Get/Set

        public string Filepath => file.Filepath;
        /// <summary>
        /// Each read raises ChangesCount, so any Characters notification also refreshes the count.
        /// </summary>
        public ObservableCollection<Character> Characters
        {
            get
            {
                OnPropertyChanged(nameof(ChangesCount));
                return charactersCollection;
            }
        }

        public CharacterFile File => file;

        public Character SelectedCharacter
        {
            get
            {
                OnPropertyChanged(nameof(ChangesCount));
                return selectedCharacter;
            }
            // A null value still builds a PropertyController. OnVisualChange fires only for a real
            // character, since a visual name needs one.
            set
            {
                selectedCharacter = value;
                characterProperties = new PropertyController(selectedCharacter);
                OnPropertyChanged(nameof(SelectedId));
                OnPropertyChanged(nameof(Properties));
                OnPropertyChanged(nameof(Includes));
                OnPropertyChanged(nameof(Icon));
                OnPropertyChanged(nameof(IsCharacterSelected));
                UpdateRichPresence();
                if (selectedCharacter != null)
                {
                    VisualChangeArgs args = new VisualChangeArgs { VisualName = characterProperties.Visual };
                    OnVisualChange?.Invoke(this, args);
                }
            }
        }

        /// <summary>
        /// Each read updates presence and raises Icon and ChangesCount, so raising Properties after
        /// an edit refreshes them all. Both null checks give null when nothing is selected.
        /// </summary>
        public PropertyController Properties
        {
            get
            {
                if (characterProperties != null)
                {
                    if (selectedCharacter != null)
                    {
                        UpdateRichPresence();
                        OnPropertyChanged(nameof(Icon));
                        OnPropertyChanged(nameof(ChangesCount));
                        return characterProperties;
                    }
                    return null;
                }
                return null;
            }
            set {
                // Assignment is ignored until a controller exists, which is after the first
                // selection.
                if (characterProperties != null)
                    characterProperties = value;
            }
        }

        public string SelectedId
        {
            get => selectedCharacter?.Id;
            set
            {
                // Assumes a character is selected; the view is told through SelectedCharacter.
                selectedCharacter.Id = value;
                OnPropertyChanged(nameof(SelectedCharacter));
                UpdateRichPresence();
            }
        }

        public ObservableCollection<IncludeItem> Includes 
        { 
            get { return selectedCharacter?.Includes; }
            set {
                selectedCharacter.Includes = value;
            } 
        }

        public ImageMap IconsMap
        {
            get { return iconsMap; }
            set { iconsMap = value; }
        }

        public int ChangesCount => MainChangesCounter.ChangesCount;

        #endregion

        #region Sound Player
        /// <summary>
        /// Playback runs on its own thread so the window stays responsive. A trailing backslash is
        /// added, for example "characters_voice\human_01\stalker" becomes "...\stalker\", then the
        /// first existing name from Constants.SoundConfigs in that folder is played as Vorbis at
        /// 75% volume.
        /// </summary>
        public void PlaySound(string soundFilePath)
        {
            if (selectedCharacter == null) return;
            if (string.IsNullOrEmpty(soundFilePath))
            {
                Growl.Error("No sound config specified");
                return;
            }
            Thread playerThread = new Thread(() =>
            {
                if (soundFilePath.Last() != '\\') soundFilePath += "\\";
                string soundFileName = SoundConfigFileHelper.FindFirstExistFile($"{Global.Settings.GamedataPath}sounds\\{soundFilePath}", Constants.SoundConfigs);
                string resultFilePath = $"{Global.Settings.GamedataPath}sounds\\{soundFilePath}{soundFileName}";

                if (!System.IO.File.Exists(resultFilePath))
                {
                    Growl.Error($"Can't find sound config file to play \"{resultFilePath}\"");
                    return;
                }

                using (var audioFile = new VorbisWaveReader(resultFilePath))
                using (var outputDevice = new WaveOut())
                {
                    outputDevice.Init(audioFile);
                    outputDevice.Volume = 0.75f;
                    outputDevice.Play();
                    // Sleeping for the track length keeps the reader and output device alive until
                    // playback ends, since leaving the using blocks disposes them.
                    Thread.Sleep((int)audioFile.TotalTime.TotalMilliseconds);
                }
            });
            playerThread.Start();
        }

        public bool IsCharacterSelected => selectedCharacter != null;
        #endregion
    }
}
