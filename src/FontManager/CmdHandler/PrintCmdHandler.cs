/*
 * Provides printing, print preview and XPS export of the current character set through three WPF
 * command bindings, which AddCommandBindings attaches to a UI element. Each command is enabled
 * only when both SXCharSetHandler and its CharacterSet are set. All three build a FixedDocument
 * with PrintGenerator from a page size and the shared page margin. Printing takes the page size
 * from the printer's printable area, while preview and export use a fixed A4 size.
 */
#region using
using System;
using System.Text;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows;

using FontManager.Commands;
using FontManager.Components;
using FontManager.Interfaces;
using FontManager.Printing;
using Microsoft.Win32;
using System.Windows.Xps.Packaging;
using System.IO;
using System.Diagnostics;
#endregion

namespace FontManager.CmdHandler
{
    /// <summary>
    /// Handles the print commands.
    /// </summary>
    class PrintCmdHandler
    {
        #region private members
        /// <summary>
        /// Created once in the constructor and added to an element by AddCommandBindings.
        /// </summary>
        CommandBinding _printCmdBinding;
        CommandBinding _printPreviewCmdBinding;
        CommandBinding _exportXpsCmdBinding;
        #endregion

        #region private properties
        /// <summary>
        /// Sx Character set handler.
        /// </summary>
        public ISXCharsetHandler SXCharSetHandler { get; set; }
        #endregion

        #region private fields
        /// <summary>
        /// Margin passed to every generated document, in WPF device-independent units, in left,
        /// top, right, bottom order.
        /// </summary>
        private Thickness _pageMargin = new Thickness(56.25
                                                     , 18.9
                                                     , 56.25
                                                     , 18.9);
        #endregion

        #region constructor
        /// <summary>
        /// Creates a new instance of the <see cref="PrintCmdHandler"/> instance.
        /// </summary>
        public PrintCmdHandler()
        {
            // Each command pairs its execute handler with a can-execute handler that checks for a
            // loaded set.
            this._printCmdBinding        = new CommandBinding(FontManagerCommands.Print
                                                              , this.HandlePrintExecuted
                                                              , this.HandlePrintCanExecute);
            this._printPreviewCmdBinding = new CommandBinding(FontManagerCommands.PrintPreview
                                                              , this.HandlePrintPreviewExecuted
                                                              , this.HandlePrintPreviewCanExecute);
            this._exportXpsCmdBinding    = new CommandBinding(FontManagerCommands.ExportXPS
                                                              , this.HandleExportXpsExecuted
                                                              , this.HandleExportXpsCanExecute);
        }
        #endregion

        #region public methods
        /// <summary>
        /// Adds the command bindings to the passed UI element.
        /// </summary>
        /// <param name="cmdBindingElement">UIElement which receives the command bindings.</param>
        public void AddCommandBindings(UIElement cmdBindingElement)
        {
            // A null element is rejected before any binding is added.
            if (cmdBindingElement == null) { throw new ArgumentNullException("cmdBindingElement"); }

            cmdBindingElement.CommandBindings.Add(this._printCmdBinding);
            cmdBindingElement.CommandBindings.Add(this._printPreviewCmdBinding);
            cmdBindingElement.CommandBindings.Add(this._exportXpsCmdBinding);
        }
        #endregion

        #region Command Handlers

        private void HandlePrintCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Unlike the file commands, these also need a loaded set, because every execute
            // handler hands CharacterSet to PrintGenerator.
            if (this.SXCharSetHandler != null
                && this.SXCharSetHandler.CharacterSet != null)
            {
                e.CanExecute = true;
            }
        }

        private void HandlePrintExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Nothing is printed unless the print dialog is confirmed.
            PrintDialog printDlg = new PrintDialog();
            // Lets the user pick a page range. The document is still generated in full and
            // filtered afterwards.
            printDlg.UserPageRangeEnabled = true;
            if (printDlg.ShowDialog() == true)
            {
                // The printable area of the chosen printer sets the page size, so the layout fits
                // that device.
                Size pageSize = new Size(printDlg.PrintableAreaWidth, printDlg.PrintableAreaHeight);
                PrintGenerator printGenrtr = new PrintGenerator();
                printGenrtr.CharacterSet = this.SXCharSetHandler.CharacterSet;
                FixedDocument myFixedDoc = printGenrtr.GetCharSetAsFixedDocument(pageSize, this._pageMargin);
                DocumentPaginator documentPaginator = myFixedDoc.DocumentPaginator;
                // With a user page range, the paginator is wrapped so that only the selected pages
                // reach the printer; otherwise the whole document is printed.
                if (printDlg.PageRangeSelection == PageRangeSelection.UserPages)
                {
                    documentPaginator = new PageRangeDocumentPaginator(myFixedDoc.DocumentPaginator, printDlg.PageRange);
                }
                // The application name is passed as the print job description.
                printDlg.PrintDocument(documentPaginator, App.Resx.GetString("appName"));
            }
        }

        private void HandlePrintPreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.SXCharSetHandler != null
                && this.SXCharSetHandler.CharacterSet != null)
            {
                e.CanExecute = true;
            }
        }

        private void HandlePrintPreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Size pageSize = new Size(793.92, 1123.2);    // A4 size in 96 dpi
            // The previous cursor is saved and the wait cursor shown while the document is built.
            // The cursor is restored before ShowDialog, so the modal preview runs with the normal
            // cursor.
            Cursor prevCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            PrintGenerator printGenrtr = new PrintGenerator();
            printGenrtr.CharacterSet = this.SXCharSetHandler.CharacterSet;
            FixedDocument myFixedDoc = printGenrtr.GetCharSetAsFixedDocument(pageSize, this._pageMargin);
            PrintPreviewDlg printPrvwDlg = new PrintPreviewDlg();
            printPrvwDlg.Owner = System.Windows.Application.Current.MainWindow;
            printPrvwDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            printPrvwDlg.Document = myFixedDoc;
            Mouse.OverrideCursor = prevCursor;
            printPrvwDlg.ShowDialog();
        }

        private void HandleExportXpsCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.SXCharSetHandler != null
                && this.SXCharSetHandler.CharacterSet != null)
            {
                e.CanExecute = true;
            }
        }

        private void HandleExportXpsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.Filter = "(*.xps)|*.xps";
            saveFileDlg.Title = "XPS Export";
            if (saveFileDlg.ShowDialog() == true)
            {
                Cursor prevCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;
                // Export uses the same A4 page size as the preview, whatever printer is installed.
                Size pageSize = new Size(793.92, 1123.2);    // A4 size in 96 dpi
                PrintGenerator printGenrtr = new PrintGenerator();
                printGenrtr.CharacterSet = this.SXCharSetHandler.CharacterSet;
                FixedDocument myFixedDoc = printGenrtr.GetCharSetAsFixedDocument(pageSize, this._pageMargin);
                string fileName = saveFileDlg.FileName;
                try
                {
                    // Any existing file is removed first, so the export starts from a new package
                    // instead of opening the content of the old file for read-write access.
                    if (File.Exists(fileName)) { File.Delete(fileName); }
                    XpsDocument xpsDocument = new XpsDocument(fileName, FileAccess.ReadWrite);
                    // The package is also closed when writing fails, so the file is not left locked.
                    try
                    {
                        System.Windows.Xps.XpsDocumentWriter xw = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
                        xw.Write(myFixedDoc);
                    }
                    finally
                    {
                        xpsDocument.Close();
                    }
                    // The cursor is restored before the exported file is opened in the viewer the
                    // shell associates with it, through Process.Start.
                    Mouse.OverrideCursor = prevCursor;
                    Process.Start(fileName);
                }
                catch (Exception excptn) when (excptn is IOException || excptn is UnauthorizedAccessException)
                {
                    // The cursor is restored here as well, since a failed write skips the restore
                    // in the try block.
                    Mouse.OverrideCursor = prevCursor;
                    // Only IO and access errors are caught here, and the message box shows the
                    // exception text.
                    System.Windows.MessageBox.Show(excptn.Message);
                }
            }
        }
        #endregion

    }
}
