/*
 * Wraps the paginator of a whole document and exposes a window of its pages. Page 0 of this
 * paginator is the source page at PageFrom, and the count is clipped to the source's page count
 * once, at construction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace FontManager.Printing
{
    /// <summary>
    /// Paginator that gives only the pages of a page range of another paginator.
    /// </summary>
    internal class PageRangeDocumentPaginator : DocumentPaginator
    {
        #region Members

        private readonly DocumentPaginator _paginator;
        private readonly int _startIndex;
        private readonly int _pageCount;

        #endregion

        #region Constructors

        /// <param name="paginator">Paginator of the whole document.</param>
        /// <param name="pageRange">Range of the pages, counted from 1.</param>
        public PageRangeDocumentPaginator(DocumentPaginator paginator, PageRange pageRange)
        {
            if (paginator == null)
                throw new ArgumentNullException("paginator");

            _paginator = paginator;
            // PageRange counts from 1 while GetPage counts from 0, hence the minus one.
            _startIndex = pageRange.PageFrom - 1;
            // Example: PageFrom 3 and PageTo 10 on a 6-page document give start 2 and count
            // min(10, 6) - 2 = 4, which are pages 3 to 6. PageFrom 8 gives -1, which Max raises to
            // 0.
            _pageCount = Math.Max(0, Math.Min(pageRange.PageTo, paginator.PageCount) - _startIndex);
        }

        #endregion

        #region DocumentPaginator

        public override DocumentPage GetPage(int pageNumber)
        {
            // The page number is 0-based within the range and shifted by the start index into the
            // source.
            return _paginator.GetPage(pageNumber + _startIndex);
        }

        public override bool IsPageCountValid
        {
            // Always valid, because the count was fixed in the constructor.
            get { return true; }
        }

        public override int PageCount
        {
            get { return _pageCount; }
        }

        public override Size PageSize
        {
            get { return _paginator.PageSize; }
            // Setting the size resizes the wrapped paginator's pages.
            set { _paginator.PageSize = value; }
        }

        public override IDocumentPaginatorSource Source
        {
            get { return _paginator.Source; }
        }

        #endregion
    }
}
