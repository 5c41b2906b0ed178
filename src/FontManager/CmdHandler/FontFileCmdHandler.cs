/*
 * Connects the font file commands (new, load, load recent, save, save as) to the shared character
 * set handler. The WPF command bindings are made once in the constructor and attached to a UI
 * element by AddCommandBindings. Each command is enabled only once SXCharSetHandler is assigned.
 * The load, new-font and command-line paths first go through CheckModified, which may save or
 * cancel before the current set is replaced. File and access failures end in a message box and a
 * false result, so the handler keeps its current set and file name.
 */
#region using
using System;
using System.IO;
using System.Text;
using System.Windows.Input;
using System.Windows;
using System.Resources;
using Microsoft.Win32;

using FontManager.Commands;
using FontManager.Interfaces;
using Pelmeto.SXTools.Fonts;
using FontManager.Dialogs.FontWizard;
using FontManager.Dialogs.FontWizard.Data;
using FontManager.Components;
using FontManager.Helper;
#endregion

namespace FontManager.CmdHandler
{
    /// <summary>
    /// Handles the font file commands.
    /// </summary>
    class FontFileCmdHandler
    {
        #region private members
        /// <summary>
        /// Bindings are created once per instance, so AddCommandBindings always attaches these same
        /// objects.
        /// </summary>
        CommandBinding _loadFontCmdBinding;
        CommandBinding _saveFontCmdBinding;
        CommandBinding _saveFontAsCmdBinding;
        CommandBinding _loadMruItemCmdBinding;
        CommandBinding _newFontCmdBinding;

        /// <summary>
        /// Localized message strings for this handler, shared by all instances and looked up in the
        /// application's assembly.
        /// </summary>
        static ResourceManager _res = new ResourceManager("FontManager.Resources.LanguageResources.Local.FontFileCmdHandlerRes",
                                                           typeof(FontManager.App).Assembly);
        #endregion

        #region private properties
        /// <summary>
        /// Sx Character set handler.
        /// </summary>
        public ISXCharsetHandler SXCharSetHandler { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// Creates a new instance of the <see cref="FontFileCmdHandler"/> instance.
        /// </summary>
        public FontFileCmdHandler()
        {
            // Each binding pairs a command with its execute handler and its can-execute handler;
            // the can-execute handler gates the command on SXCharSetHandler being set.
            this._loadFontCmdBinding = new CommandBinding(FontManagerCommands.LoadFont
                                                         , this.HandleLoadFontExecuted
                                                         , this.HandleLoadFontCanExecute);
            this._saveFontCmdBinding = new CommandBinding(FontManagerCommands.SaveFont
                                                         , this.HandleSaveFontExecuted
                                                         , this.HandleSaveFontCanExecute);
            this._saveFontAsCmdBinding = new CommandBinding(FontManagerCommands.SaveFontAs
                                                         , this.HandleSaveFontAsExecuted
                                                         , this.HandleSaveFontAsCanExecute);
            this._loadMruItemCmdBinding = new CommandBinding(FontManagerCommands.LoadMruItem
                                                         , this.HandleLoadMruItemExecuted
                                                         , this.HandleLoadMruItemCanExecute);
            this._newFontCmdBinding = new CommandBinding(FontManagerCommands.NewFont
                                                         , this.HandleNewFontExecuted
                                                         , this.HandleNewFontCanExecute);
        }
        #endregion

        #region public methods
        /// <summary>
        /// Adds the command bindings to the passed UI element.
        /// </summary>
        /// <param name="cmdBindingElement">UIElement which receives the command bindings.</param>
        public void AddCommandBindings(UIElement cmdBindingElement)
        {
            // A null element is rejected before any binding is added. All five bindings then go to
            // the element, so commands routed through that element reach these handlers.
            if (cmdBindingElement == null) { throw new ArgumentNullException("cmdBindingElement"); }

            cmdBindingElement.CommandBindings.Add(this._loadFontCmdBinding);
            cmdBindingElement.CommandBindings.Add(this._saveFontCmdBinding);
            cmdBindingElement.CommandBindings.Add(this._saveFontAsCmdBinding);
            cmdBindingElement.CommandBindings.Add(this._loadMruItemCmdBinding);
            cmdBindingElement.CommandBindings.Add(this._newFontCmdBinding);
        }
        #endregion

        #region Command Handlers

        /// <summary>
        /// CanExecute starts as false, so the command stays disabled until a handler object is
        /// assigned; the other can-execute handlers here follow the same rule.
        /// </summary>
        private void HandleLoadFontCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.SXCharSetHandler != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Handles execution of LoadFont command
        /// </summary>
        private void HandleLoadFontExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Unsaved changes are settled first. A Cancel in that prompt, or a failed or cancelled
            // save, stops here before the file dialog opens.
            if (this.CheckModified() == false) {return;}

            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = MyFiles.FontFilter;
            if (openFileDlg.ShowDialog() == true)
            {
                this.LoadFont(openFileDlg.FileName);
            }
        }

        private void HandleSaveFontCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.SXCharSetHandler != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Handles execution of SaveFont command
        /// </summary>
        private void HandleSaveFontExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // A set with a known file name is written in place, and the modified flag is cleared
            // only if the write succeeds, so after a failed save the set still counts as unsaved.
            // Without a file name, the user is asked for one.
            if (this.SXCharSetHandler.FontFileName != String.Empty)
            {
                if (this.StoreFont(this.SXCharSetHandler.CharacterSet, this.SXCharSetHandler.FontFileName) == true)
                {
                    this.SXCharSetHandler.CharacterSetModified = false;
                }
            }
            else
            {
                this.SaveFontAs();
            }
        }

        private void HandleSaveFontAsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.SXCharSetHandler != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Handles execution of SaveFontAs command
        /// </summary>
        private void HandleSaveFontAsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Save As always shows the file dialog, even when the set already has a file name.
            this.SaveFontAs();
        }

        private void HandleLoadMruItemCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.SXCharSetHandler != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Handles execution of LoadMruItem command.
        /// </summary>
        private void HandleLoadMruItemExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The path of the recent-file entry arrives as the command parameter; the as-cast
            // yields null when the parameter is not a string.
            string mruFileName = e.Parameter as string;

            if (this.CheckModified() == false) { return; }

            // LoadFont reports its own failures in a message box, so its result is not needed
            // here.
            this.LoadFont(mruFileName);
        }

        private void HandleNewFontCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.SXCharSetHandler != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Handles execution of NewFont command.
        /// </summary>
        private void HandleNewFontExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.CheckModified() == false) { return; }

            // The wizard is modal and centred on the main window, and only a confirmed wizard
            // creates a font.
            FontWizardDlg fontWizardDlg = new FontWizardDlg();
            fontWizardDlg.Initializer = new DefFontWizardInitializer();
            fontWizardDlg.Owner = App.Current.MainWindow;
            fontWizardDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (fontWizardDlg.ShowDialog() == true)
            {
                FontWizardData result = fontWizardDlg.Result;
                FontWizardDataConverter converter = new FontWizardDataConverter();
                // The converter turns the wizard's entries into a character set, which is then
                // stored under the full file name chosen in the wizard.
                SXCharacterSet sxCharacterSet = converter.ToSXCharacterSet(result);

                // The new font is written to disk before it becomes the current set; if the write
                // failed, the current font stays.
                if (this.StoreFont(sxCharacterSet, result.FullFileName) == false) { return; }
                this.SXCharSetHandler.FontFileName = result.FullFileName;
                this.SXCharSetHandler.CharacterSet = sxCharacterSet;
            }
        }
        #endregion

        #region private functions
        /// <summary>
        /// Checks if current font was modified. If so, a dialog is presented
        /// to ask whether the font shall be stored or not.
        /// </summary>
        private bool CheckModified()
        {
            // Returns true when the caller may go on and replace the current set. An unmodified
            // set, or a No answer, gives true and drops the changes. Cancel gives false. Yes gives
            // the result of the save. Example: a modified set has no file name, the user answers
            // Yes and then cancels the save dialog. SaveFontAs returns false, so the pending load
            // is dropped and the current set stays.
            if (this.SXCharSetHandler.CharacterSetModified == true)
            {
                // In the prompt, a set without a file name is shown under the localized
                // unknown-name text.
                string fileName = (this.SXCharSetHandler.FontFileName != String.Empty) ? SXCharSetHandler.FontFileName : _res.GetString("msgUnknown");
                MessageBoxResult result = System.Windows.MessageBox.Show(string.Format(_res.GetString("msgStoreChanges"), fileName)
                                                                        , App.Resx.GetString("appName")
                                                                        , MessageBoxButton.YesNoCancel
                                                                        , MessageBoxImage.Warning);
                if (result == MessageBoxResult.Cancel) { return (false); }

                if (result == MessageBoxResult.Yes)
                {
                    if (this.SXCharSetHandler.FontFileName != String.Empty)
                    {
                        return (this.StoreFont(this.SXCharSetHandler.CharacterSet, this.SXCharSetHandler.FontFileName));
                    }
                    else
                    {
                        return (this.SaveFontAs());
                    }
                }
            }
            return (true);
        }

        /// <summary>
        /// Writes the set to the file and returns true on success, or false after showing the error
        /// for IO or access failures. Null arguments throw before any write is tried.
        /// </summary>
        private bool StoreFont(SXCharacterSet sxCharacterSet, string fileName)
        {
            if (sxCharacterSet == null) { throw new ArgumentNullException("sxCharacterSet"); }
            if (fileName == null) { throw new ArgumentNullException("fileName"); }

            // IOException and a denied access are turned into a message box and a false result;
            // other exceptions from Store reach the caller.
            try
            {
                sxCharacterSet.Store(fileName);
            }
            catch (Exception excptn) when (excptn is IOException || excptn is UnauthorizedAccessException)
            {
                System.Windows.MessageBox.Show(excptn.Message
                                              , App.Resx.GetString("appName")
                                              , MessageBoxButton.OK);
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// The file is read into a new set. The handler's file name and set are replaced only after
        /// Load returns, so any caught failure leaves the current font untouched. Argument errors
        /// from Load are reported the same way as file errors.
        /// </summary>
        private bool LoadFont(string fileName)
        {
            SXCharacterSet sxCharacterSet = new SXCharacterSet();

            try
            {
                sxCharacterSet.Load(fileName);
                this.SXCharSetHandler.FontFileName = fileName;
                this.SXCharSetHandler.CharacterSet = sxCharacterSet;
            }
            catch (Exception excptn) when (excptn is IOException || excptn is UnauthorizedAccessException)
            {
                System.Windows.MessageBox.Show(excptn.Message
                                              , App.Resx.GetString("appName")
                                              , MessageBoxButton.OK
                                              , MessageBoxImage.Error);
                return (false);
            }
            catch (ArgumentException argExcptn)
            {
                System.Windows.MessageBox.Show(argExcptn.Message
                                              , App.Resx.GetString("appName")
                                              , MessageBoxButton.OK
                                              , MessageBoxImage.Error);
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Asks for a target file and stores the current set there. Returns false when the dialog
        /// is cancelled or the write fails. On success, the set's FontFile, the handler's file name
        /// and the modified flag all follow the new file.
        /// </summary>
        private bool SaveFontAs()
        {
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.Filter = MyFiles.FontFilter;
            if (saveFileDlg.ShowDialog() == true)
            {
                bool retVal = this.StoreFont(this.SXCharSetHandler.CharacterSet, saveFileDlg.FileName);
                if (retVal == true)
                {
                    this.SXCharSetHandler.CharacterSet.FontFile = saveFileDlg.FileName;
                    this.SXCharSetHandler.FontFileName = saveFileDlg.FileName;
                    this.SXCharSetHandler.CharacterSetModified = false;
                }
                return (retVal);
            }
            return (false);
        }
        #endregion

        #region public functions
        /// <summary>
        /// Loads the font which was passed on command line.
        /// </summary>
        public void LoadCmdLineFont()
        {
            // A command-line file is loaded only when its extension compares equal to "sxf"
            // (ordinal and case-sensitive). Any other value, null included, returns before the
            // user is prompted.
            string fileName = CmdLineParser.GetOpenFile();
            string extension = CmdLineParser.GetOpenFileExtension();
            if(extension != "sxf")
            { return; }

            if (this.CheckModified() == false) { return; }

            this.LoadFont(fileName);
        }
        #endregion

    }
}
