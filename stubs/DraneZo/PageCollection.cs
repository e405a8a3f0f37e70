// Stand-in for the DraneZo PDF library's PageCollection: the document's pages, numbered from 1 (PDFsharp page list underneath).
using System;
using System.Collections;
using System.Collections.Generic;

namespace DraneZo
{
    public class PageCollection : IEnumerable<Page>
    {
        private readonly Document _doc;

        internal PageCollection(Document doc)
        {
            _doc = doc;
        }

        public int Count
        {
            get { return _doc.PageList.Count; }
        }

        public Page this[int index]
        {
            get
            {
                if (index < 1 || index > _doc.PageList.Count)
                    throw new IndexOutOfRangeException("Invalid index: index should be in the range [1..n] where n equals to the pages count.");
                return _doc.PageList[index - 1];
            }
        }

        /// <summary>
        /// Adds an empty A4 page at the end.
        /// </summary>
        public Page Add()
        {
            _doc.Touch();
            Page page = new Page(_doc, _doc.Pdf.AddPage());
            _doc.PageList.Add(page);
            return page;
        }

        /// <summary>
        /// Adds a copy of a page (of this or another document) at the end.
        /// </summary>
        public Page Add(Page entity)
        {
            return _doc.Import(entity);
        }

        public void Add(PageCollection entities)
        {
            foreach (Page page in new List<Page>(entities._doc.PageList))
                _doc.Import(page);
        }

        public void Delete(int index)
        {
            Page page = this[index];
            _doc.Touch();
            _doc.Pdf.Pages.Remove(page.PdfPage);
            _doc.PageList.RemoveAt(index - 1);
        }

        public IEnumerator<Page> GetEnumerator()
        {
            return new List<Page>(_doc.PageList).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
