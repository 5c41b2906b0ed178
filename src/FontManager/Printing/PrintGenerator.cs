using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using FontManager.Controls.PrintableDotMatrixCtrl;
using Pelmeto.SXTools.Fonts;

namespace FontManager.Printing
{
    /// <summary>
    /// Lays out a character set for printing: one dot matrix a character, its code below it, in
    /// rows and pages inside the page margin.
    /// </summary>
    internal class PrintGenerator
    {
        #region Properties

        /// <summary>
        /// The character set to print.
        /// </summary>
        public SXCharacterSet CharacterSet { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the character set as a document of pages of the passed size.
        /// </summary>
        public FixedDocument GetCharSetAsFixedDocument(Size pageSize, Thickness margin)
        {
            if (CharacterSet == null)
                throw new InvalidOperationException("CharacterSet not set");

            FixedDocument document = new FixedDocument();
            document.DocumentPaginator.PageSize = pageSize;
            double areaWidth = pageSize.Width - margin.Left - margin.Right;
            double areaHeight = pageSize.Height - margin.Top - margin.Bottom;

            FixedPage page = null;
            double x = 0;
            double y = 0;
            double rowHeight = 0;
            for (int mapCode = CharacterSet.StartMapping; mapCode <= CharacterSet.EndMapping; mapCode++)
            {
                PrintableDotMatrix dotMatrix = CreateDotMatrix(mapCode);
                // next row when the character does not fit beside the previous one
                if ((x > 0) && (x + dotMatrix.Width > areaWidth))
                {
                    x = 0;
                    y += rowHeight;
                    rowHeight = 0;
                }
                // next page when the row does not fit below the previous one
                if ((page == null) || ((y > 0) && (y + dotMatrix.Height > areaHeight)))
                {
                    page = AddPage(document, pageSize);
                    x = 0;
                    y = 0;
                    rowHeight = 0;
                }
                FixedPage.SetLeft(dotMatrix, margin.Left + x);
                FixedPage.SetTop(dotMatrix, margin.Top + y);
                page.Children.Add(dotMatrix);
                x += dotMatrix.Width;
                rowHeight = Math.Max(rowHeight, dotMatrix.Height);
            }
            return document;
        }

        #endregion

        #region Private methods

        private PrintableDotMatrix CreateDotMatrix(int mapCode)
        {
            PrintableDotMatrix dotMatrix = new PrintableDotMatrix();
            dotMatrix.MatrixSize = new Size(CharacterSet.Header.xPixel, CharacterSet.Header.yPixel);
            // a new size renders the control; the default size does not
            if (dotMatrix.Content == null)
                dotMatrix.Render();

            bool[][] character = CharacterSet.GetCharacter(mapCode);
            for (int row = 0; row < character.Length; row++)
            {
                for (int column = 0; column < character[row].Length; column++)
                {
                    if (character[row][column])
                        dotMatrix.SetDot(column, row);
                }
            }
            dotMatrix.SetBottomText(String.Format("0x{0:X2}", mapCode));
            return dotMatrix;
        }

        private static FixedPage AddPage(FixedDocument document, Size pageSize)
        {
            FixedPage page = new FixedPage();
            page.Width = pageSize.Width;
            page.Height = pageSize.Height;
            PageContent pageContent = new PageContent();
            ((IAddChild)pageContent).AddChild(page);
            document.Pages.Add(pageContent);
            return page;
        }

        #endregion
    }
}
