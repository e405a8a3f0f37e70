using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using GalnoRas.Merger.Domain.Options;
using GalnoRas.Merger.Domain.Result;
using GalnoRas.Merger.Exceptions;

namespace GalnoRas.Merger.Domain.Builders
{
    /// <summary>
    /// Represents page builder
    /// </summary>
    [ComVisible(false)]
    public class PageBuilder
    {
        private readonly List<PageInfo> pages;
        private readonly Dictionary<int, DocumentInfo> documents;
        private PageBuilderOptions options;
        private readonly ReadOnlyCollection<PageInfo> readonlyPages;
        private readonly ReadOnlyDictionary<int, DocumentInfo> readonlyDocuments;

        /// <summary>
        /// Initializes a new PageBuilder instance
        /// </summary>
        public PageBuilder()
        {
            pages = new List<PageInfo>();
            // The view wraps the live list, so Pages reflects later adds and Clear.
            readonlyPages = new ReadOnlyCollection<PageInfo>(pages);
            documents = new Dictionary<int, DocumentInfo>();
            // Must follow the assignment of documents, because this view wraps that same
            // dictionary and wrapping null would throw.
            readonlyDocuments = new ReadOnlyDictionary<int, DocumentInfo>(DocumentMap);
            Options = new PageBuilderOptions();
        }

        /// <summary>
        /// Initializes a new PageBuilder instance with options
        /// </summary>
        public PageBuilder(PageBuilderOptions options) : this()
        {
            // this() has already built the collections and default options; a null argument throws
            // before those options are replaced.
            if (options == null)
                throw new ArgumentNullException(nameof(options));

            Options = options;
        }

        /// <summary>
        /// Gets Documents info
        /// </summary>
        private Dictionary<int, DocumentInfo> DocumentMap => documents;

        /// <summary>
        /// Gets page builder options
        /// </summary>
        public PageBuilderOptions Options
        {
            get => options;
            private set => options = value;
        }

        /// <summary>
        /// Gets list of pages in sequence defined while adding
        /// </summary>
        public ReadOnlyCollection<PageInfo> Pages => readonlyPages;

        /// <summary>
        /// Gets document info
        /// </summary>
        public ReadOnlyDictionary<int, DocumentInfo> Documents => readonlyDocuments;

        /// <summary>
        /// Adds document info with supported document index
        /// </summary>
        /// <param name="documentIndex">Document index</param>
        /// <param name="inputStream">Document content</param>
        /// <param name="fileType">Document Type</param>
        /// <param name="password">Document password</param>
        internal void AddDocument(int documentIndex, Stream inputStream, FileType fileType, string password)
        {
            // Each index is held once; a duplicate throws and keeps the document already
            // registered.
            if (!DocumentMap.ContainsKey(documentIndex))
            {
                DocumentInfo documentInfo = new DocumentInfo(documentIndex, inputStream, fileType, password);
                DocumentMap.Add(documentIndex, documentInfo);
            }
            else
            {
                throw new GalnoRasMergerException("Invalid document index");
            }
        }

        /// <summary>
        /// Adds document info
        /// </summary>
        /// <param name="documentInfo">Document info to add</param>
        internal void RegisterDocument(DocumentInfo documentInfo)
        {
            if (!DocumentMap.ContainsKey(documentInfo.GetId()))
            {
                DocumentMap.Add(documentInfo.GetId(), documentInfo);
            }
            else
            {
                throw new GalnoRasMergerException("Invalid document index");
            }
        }

        /// <summary>
        /// Adds page from document at specified index
        /// </summary>
        /// <param name="documentIndex">Document index</param>
        /// <param name="pageNumber">Source document page number</param>
        public void AddPage(int documentIndex, int pageNumber)
        {
            // An index passes when a document is registered under it as a key; any other index
            // throws.
            // get document
            if (DocumentMap.TryGetValue(documentIndex, out var document))
            {
                // add page from this document
                PageInfo page = new PageInfo(pageNumber, true)
                {
                    Document = document
                };
                // Pages keep the order they were added in, and the same page added twice is listed
                // twice.
                pages.Add(page);
            }
            else
            {
                throw new GalnoRasMergerException("Invalid document index");
            }
        }

        /// <summary>
        /// Adds page from document
        /// </summary>
        /// <param name="page">Page info</param>
        public void AddPage(IPageInfo page)
        {
            AddPage(page.Document.GetId(), page.Number);
        }

        /// <summary>
        /// Adds range of pages
        /// </summary>
        /// <param name="pages">Page info</param>
        public void AddPageRange(IPageInfo[] pages)
        {
            // Pages are added one at a time, so an invalid entry throws after the earlier ones are
            // already in Pages.
            foreach (var page in pages)
            {
                AddPage(page.Document.GetId(), page.Number);
            }
        }

        /// <summary>
        /// Removes all added pages
        /// </summary>
        public void Clear()
        {
            pages.Clear();
            // Documents go too, so indices must be registered again before the next AddPage; the
            // read-only views still wrap these collections.
            DocumentMap.Clear();
            // Options return to defaults even when the builder was built with custom ones.
            Options = new PageBuilderOptions();
        }
    }
}
