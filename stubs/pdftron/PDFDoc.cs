// Stand-in for the PDFNet library's PDFDoc: page insertion, bookmarks and document info handed on to PDFsharp 6.2.4.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace pdftron.PDF
{
    public class PDFDoc : IDisposable
    {
        public enum InsertFlag
        {
            e_none,
            e_insert_bookmark
        }

        private readonly PdfDocument _doc;
        private readonly byte[] _source;

        public PDFDoc()
        {
            _doc = new PdfDocument();
        }

        /// <summary>
        /// Reads the whole stream from its start.
        /// </summary>
        public PDFDoc(Stream stream)
        {
            if (stream.CanSeek)
                stream.Seek(0, SeekOrigin.Begin);
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            _source = copy.ToArray();
            _doc = PdfReader.Open(new MemoryStream(_source), PdfDocumentOpenMode.Modify);
        }

        public int GetPageCount()
        {
            return _doc.PageCount;
        }

        /// <summary>
        /// Inserts pages start..end (1-based) of source before page insertBeforePage (1-based; past the end appends),
        /// with the source's bookmarks that point at them when flag is e_insert_bookmark.
        /// </summary>
        public void InsertPages(int insertBeforePage, PDFDoc source, int startPage, int endPage, InsertFlag flag)
        {
            PdfDocument import = source._source != null
                ? PdfReader.Open(new MemoryStream(source._source), PdfDocumentOpenMode.Import)
                : PdfReader.Open(new MemoryStream(source.Bytes()), PdfDocumentOpenMode.Import);
            Dictionary<PdfPage, PdfPage> inserted = new Dictionary<PdfPage, PdfPage>();
            int at = Math.Min(Math.Max(insertBeforePage, 1), _doc.PageCount + 1) - 1;
            for (int i = startPage; i <= endPage; i++)
            {
                PdfPage page = _doc.Pages.Insert(at++, import.Pages[i - 1]);
                inserted[import.Pages[i - 1]] = page;
            }
            if (flag == InsertFlag.e_insert_bookmark)
                CopyOutlines(import.Outlines, _doc.Outlines, inserted);
        }

        public PDFDocInfo GetDocInfo()
        {
            return new PDFDocInfo(_doc.Info);
        }

        public void Save(Stream stream, SDF.SDFDoc.SaveOptions options)
        {
            byte[] data = Bytes();
            stream.Write(data, 0, data.Length);
        }

        public void Dispose()
        {
            _doc.Dispose();
        }

        private byte[] Bytes()
        {
            MemoryStream ms = new MemoryStream();
            _doc.Save(ms, false);
            return ms.ToArray();
        }

        private static void CopyOutlines(PdfOutlineCollection from, PdfOutlineCollection to, Dictionary<PdfPage, PdfPage> pages)
        {
            foreach (PdfOutline outline in from)
            {
                PdfPage page;
                if (outline.DestinationPage == null || !pages.TryGetValue(outline.DestinationPage, out page))
                    continue;
                PdfOutline copy = to.Add(outline.Title, page, outline.Opened);
                CopyOutlines(outline.Outlines, copy.Outlines, pages);
            }
        }
    }

    /// <summary>
    /// The document information dictionary.
    /// </summary>
    public class PDFDocInfo
    {
        private readonly PdfDocumentInformation _info;

        internal PDFDocInfo(PdfDocumentInformation info)
        {
            _info = info;
        }

        public string GetAuthor() { return _info.Author; }
        public void SetAuthor(string value) { _info.Author = value; }
        public string GetCreator() { return _info.Creator; }
        public void SetCreator(string value) { _info.Creator = value; }
        public string GetKeywords() { return _info.Keywords; }
        public void SetKeywords(string value) { _info.Keywords = value; }
        public string GetTitle() { return _info.Title; }
        public void SetTitle(string value) { _info.Title = value; }
        public string GetSubject() { return _info.Subject; }
        public void SetSubject(string value) { _info.Subject = value; }
        public string GetProducer() { return _info.Producer; }
        public void SetProducer(string value) { _info.Elements.SetString("/Producer", value ?? ""); }
        public DateTime GetCreationDate() { return _info.CreationDate; }
        public void SetCreationDate(DateTime value) { _info.CreationDate = value; }
        public DateTime GetModDate() { return _info.ModificationDate; }
        public void SetModDate(DateTime value) { _info.ModificationDate = value; }
    }
}
