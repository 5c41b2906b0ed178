namespace FontManager.CmdHandler
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Input;
    using FontManager.Commands;
    using FontManager.Components.SXCharSet;
    using FontManager.Helper;
    using FontManager.Interfaces;
    using Microsoft.Win32;

    /// <summary>
    /// Handler for export character set commands
    /// </summary>
    internal class ExportSXCharSetCmdHandler
    {
        #region Fields
        // The command binding handler
        private CommandBinding _exportToCSharpCmdBinding;
        /// <summary>
        /// Both export bindings share the same save path and differ only in the text they produce.
        /// </summary>
        private CommandBinding _exportToCCmdBinding;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the reference to the character set handler.
        /// </summary>
        public ISXCharsetHandler SXCharSetHandler { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance 
        /// of the ExportSXCharSetCmdHandler class.
        /// </summary>
        public ExportSXCharSetCmdHandler()
        {
            // The export commands stay disabled until SXCharSetHandler is set, because the
            // Executed handlers read CharacterSet from it without a null check.
            _exportToCSharpCmdBinding = new CommandBinding(
                FontManagerCommands.ExportToCSharp,
                HandleExportToCSharpExecuted,
                HandleExportToCSharpCanExecute);

            _exportToCCmdBinding = new CommandBinding(
                FontManagerCommands.ExportToC,
                HandleExportToCExecuted,
                HandleExportToCCanExecute);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Add the command bindings to the specified user interface
        /// element that handles this group of commands.
        /// </summary>
        /// <param name="cmdBindingElement">The user interface element
        /// that handles the command</param>
        public void AddCommandBindings(UIElement cmdBindingElement)
        {
            if (cmdBindingElement == null)
            {
                throw new ArgumentNullException("cmdBindingElement");
            }

            // Each call adds the same instances again, so the method should be called once per
            // element.
            cmdBindingElement.CommandBindings.Add(_exportToCSharpCmdBinding);
            cmdBindingElement.CommandBindings.Add(_exportToCCmdBinding);
        }

        /// <summary>
        /// Checks if the ExportToCSharp command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The ExportToCSharp command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleExportToCSharpCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecute is never set back to false, so the export stays disabled until a handler
            // is attached.
            if (this.SXCharSetHandler != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Exports the character set into an file.
        /// </summary>
        /// <param name="sender">The ExportToCSharp command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleExportToCSharpExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // A new exporter is created for each export, so no earlier state carries over into the
            // text.
            SXCharSetExporter exporter = new SXCharSetExporter();

            // Pass the character set to the exporter
            exporter.CharacterSet = this.SXCharSetHandler.CharacterSet;

            // Export the character set as C# multidimensional array
            this.ExportCharSet(exporter.CSharpMultiDimArray);
        }

        /// <summary>
        /// Checks if the ExportToC command 
        /// can be executed.
        /// </summary>
        /// <param name="sender">The ExportToC command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleExportToCCanExecute(
                    object sender, CanExecuteRoutedEventArgs e)
        {
            // This follows the same enablement rule as the C# export.
            if (this.SXCharSetHandler != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Exports the character set into an file.
        /// </summary>
        /// <param name="sender">The ExportToC command binding</param>
        /// <param name="e">Ignored.</param>
        private void HandleExportToCExecuted(
                    object sender, ExecutedRoutedEventArgs e)
        {
            // A new exporter is created for each export. Only the property that is read differs
            // from the C# export.
            SXCharSetExporter exporter = new SXCharSetExporter();

            // Pass the character set to the exporter
            exporter.CharacterSet = this.SXCharSetHandler.CharacterSet;

            // Export the character set as C multidimensional array
            this.ExportCharSet(exporter.CMultiDimArray);
        }

        /// <summary>
        /// Exports the character set using the available exporter.
        /// </summary>
        /// <param name="export">The exported character set bitmap as string</param>
        private void ExportCharSet(string export)
        {
            // A null export string means the exporter produced nothing, so this throws before any
            // dialog or file is opened.
            if (export == null)
            {
                throw new ArgumentNullException();
            }

            // Show a save dialog to write the characters to a file.
            SaveFileDialog sFileDlg = new SaveFileDialog();

            // Set the file filter for the save file dialog.
            sFileDlg.Filter = MyFiles.TextFilter;

            // Show the save file dialog box
            if (sFileDlg.ShowDialog() == false)
            {
                // If the user cancels the save dialog, no file is created or truncated.
                return;
            }

            // Write data to the stream
            try
            {
                // FileMode.Create overwrites an existing file, and the save dialog's own overwrite
                // prompt is what guards against that.
                using (FileStream fStream =
                            new System.IO.FileStream(
                                sFileDlg.FileName, System.IO.FileMode.Create))
                {
                    // Disposing the writer flushes it and closes the stream under it. The explicit
                    // Close calls repeat what the using blocks already do, and closing twice is
                    // allowed.
                    using (StreamWriter stream =
                        new System.IO.StreamWriter(fStream))
                    {
                        stream.Write(export);
                        stream.Close();
                        fStream.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any I/O error, such as a denied path or a full disk, is shown to the user
                // instead of being thrown.
                MessageBox.Show(
                    ex.Message,
                    App.Resx.GetString("appName"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);
            }
        }
        #endregion
    }
}
