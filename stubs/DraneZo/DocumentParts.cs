// Stand-in for the DraneZo PDF library's document-level parts: outlines, document information, the open action and page pictures (PDFsharp objects underneath).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PdfSharp.Pdf;

namespace DraneZo
{
    /// <summary>
    /// The document's top-level bookmarks.
    /// </summary>
    public class OutlineCollection : IEnumerable<OutlineItemCollection>
    {
        private readonly Document _doc;

        internal OutlineCollection(Document doc)
        {
            _doc = doc;
        }

        public int Count
        {
            get { return _doc.Pdf.Outlines.Count; }
        }

        /// <summary>
        /// Adds a copy of a bookmark and its children; one of another document points at the page that was copied
        /// from its target page into this document, if there is one.
        /// </summary>
        public void Add(OutlineItemCollection outline)
        {
            _doc.Touch();
            outline.CopyTo(_doc, _doc.Pdf.Outlines);
        }

        public IEnumerator<OutlineItemCollection> GetEnumerator()
        {
            List<OutlineItemCollection> items = new List<OutlineItemCollection>();
            foreach (PdfOutline outline in _doc.Pdf.Outlines)
                items.Add(new OutlineItemCollection(_doc, outline));
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A bookmark with its children.
    /// </summary>
    public class OutlineItemCollection
    {
        private readonly Document _doc;
        private readonly PdfOutline _outline;

        internal OutlineItemCollection(Document doc, PdfOutline outline)
        {
            _doc = doc;
            _outline = outline;
        }

        public string Title
        {
            get { return _outline.Title; }
        }

        internal void CopyTo(Document target, PdfOutlineCollection into)
        {
            PdfPage page = null;
            if (_outline.DestinationPage != null)
            {
                int index = -1;
                for (int i = 0; i < _doc.Pdf.Pages.Count; i++)
                {
                    if (_doc.Pdf.Pages[i] == _outline.DestinationPage)
                        index = i;
                }
                Page copied;
                if (target == _doc && index >= 0)
                    page = target.Pdf.Pages[index];
                else if (target.Imported.TryGetValue(Tuple.Create(_doc, index), out copied))
                    page = copied.PdfPage;
            }
            PdfOutline copy = page != null ? new PdfOutline(_outline.Title, page, _outline.Opened) : new PdfOutline { Title = _outline.Title };
            into.Add(copy);
            foreach (PdfOutline child in _outline.Outlines)
                new OutlineItemCollection(_doc, child).CopyTo(target, copy.Outlines);
        }
    }

    /// <summary>
    /// The document information dictionary (Title, Author, CreationDate, ...) by key name.
    /// </summary>
    public class DocumentInfo
    {
        private readonly Document _doc;

        public DocumentInfo(Document document)
        {
            _doc = document;
        }

        public ICollection<string> Keys
        {
            get
            {
                List<string> keys = new List<string>();
                foreach (string key in _doc.Pdf.Info.Elements.Keys)
                    keys.Add(key.TrimStart('/'));
                return keys;
            }
        }

        public string this[string key]
        {
            get
            {
                PdfItem item = _doc.Pdf.Info.Elements["/" + key];
                if (item is PdfString)
                    return ((PdfString)item).Value;
                return item == null ? null : item.ToString();
            }
            set
            {
                _doc.Touch();
                _doc.Pdf.Info.Elements.SetString("/" + key, value);
            }
        }

        public void Add(string key, string value)
        {
            this[key] = value;
        }

        public void Clear()
        {
            _doc.Touch();
            _doc.Pdf.Info.Elements.Clear();
        }
    }

    /// <summary>
    /// Go to a page of the document, shown as the destination type says.
    /// </summary>
    public class GoToAction
    {
        private readonly Page _page;
        private readonly ExplicitDestinationType _type;
        private readonly double[] _values;

        public GoToAction(Page page, ExplicitDestinationType type, double[] values)
        {
            _page = page;
            _type = type;
            _values = values ?? new double[0];
        }

        /// <summary>
        /// The explicit destination: [page /FitH top] or [page /XYZ left top zoom].
        /// </summary>
        internal PdfArray ToDestination(Document doc)
        {
            PdfArray destination = new PdfArray(doc.Pdf);
            destination.Elements.Add(_page.PdfPage.Reference);
            int count = _type == ExplicitDestinationType.FitH ? 1 : 3;
            destination.Elements.Add(new PdfName(_type == ExplicitDestinationType.FitH ? "/FitH" : "/XYZ"));
            for (int i = 0; i < count; i++)
                destination.Elements.Add(new PdfReal(i < _values.Length ? _values[i] : 0));
            return destination;
        }
    }

    /// <summary>
    /// The document's pages as pictures, 1-based.
    /// </summary>
    public class PageImageCollection
    {
        private readonly Document _doc;

        internal PageImageCollection(Document doc)
        {
            _doc = doc;
        }

        public int Count
        {
            get { return _doc.Pages.Count; }
        }

        public PageImage this[int index]
        {
            get { return new PageImage(_doc.Pages[index]); }
        }
    }

    public class PageImage
    {
        private readonly Page _page;

        internal PageImage(Page page)
        {
            _page = page;
        }

        /// <summary>
        /// The page rendered at 72 dpi.
        /// </summary>
        public Bitmap ToBitmap()
        {
            using (MemoryStream png = Devices.ImageDevice.Render(_page, new Devices.Resolution(72)))
            using (Bitmap rendered = new Bitmap(png))
                return new Bitmap(rendered);
        }
    }
}
