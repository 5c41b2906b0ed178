using System.Windows;
using System.Windows.Documents;

namespace FontManager.Printing
{
    /// <summary>
    /// Shows a document as it will be printed.
    /// </summary>
    public partial class PrintPreviewDlg : Window
    {
        public PrintPreviewDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the document shown.
        /// </summary>
        public IDocumentPaginatorSource Document
        {
            get { return documentViewer.Document; }
            set { documentViewer.Document = value; }
        }
    }
}
