/*
 * Loads a OneNote document from a stream and exposes its metadata through the shared root-package
 * model. The constructor registers factory methods under the names that the InspectionPackage and
 * DocumentStatistics getters look up with GetValue. The inspection factory builds one NotePage per
 * document page, and the statistics factory runs a calculator over the same loaded document. The
 * package also reports page sizes and numbers and hands the document to a renderer for previews.
 * CopyTo2 copies the page metadata into another package before the base copy runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Aspose.Note;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Options;
using FileFormat = GalnoRas.Metadata.Common.FileFormat;
using LoadOptions = GalnoRas.Metadata.Options.LoadOptions;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents the metadata package of a OneNote file.
    /// </summary>
    [ComVisible(false)]
    public class NoteRootPackage : RootMetadataPackage
    {
        private readonly DocumentLoader document;
        private readonly bool isJson;
        private readonly StatisticsCalculator documentStatisticsProcessor;

        internal NoteRootPackage(Stream stream, LoadOptions loadOptions, bool isJson) : base(stream)
        {
            this.isJson = isJson;
            // The loader must exist before the statistics calculator, which is given this loader.
            this.document = new DocumentLoader(stream, loadOptions);
            this.documentStatisticsProcessor = new StatisticsCalculator(this.document);

            // The keys come from nameof so that they match the GetValue lookups in the property
            // getters.
            AddPropertyFactory(nameof(InspectionPackage), CreateInspectionPackage, true);
            AddPropertyFactory(nameof(DocumentStatistics), CreateDocumentStatistics, true);
        }

        /// <summary>
        /// Gets the inspection package which represents document properties.
        /// </summary>
        public NoteInspectionPackage InspectionPackage => GetValue(nameof(InspectionPackage)).ToClass<NoteInspectionPackage>();

        /// <summary>
        /// Gets the document statistics.
        /// </summary>
        public DocumentStatistics DocumentStatistics
        {
            get
            {
                // The getter throws when the document is not loaded, so the factory's null result
                // for that case is not returned from here.
                Guard.ThrowIfFalse(GetIsLoaded(), EvaluationMessages.CreateInspectionException());
                return GetValue(nameof(DocumentStatistics)).ToClass<DocumentStatistics>();
            }
        }
        #region Internal members

        [SpecialName]
        internal override bool GetIsJson() => isJson;

        internal override FileTypePackage GetFileTypePackage() => new FileTypePackage(FileFormat.OneNote, "application/onenote", GetFileExtension());

        internal override ReadOnlyList<PageInfo> GetPages()
        {
            List<Page> pages = document.GetValue().GetChildNodes<Page>();

            var pageInfoList = new ReadOnlyList<PageInfo>();
            for (int i = 0; i < pages.Count; i++)
            {
                Page page = pages[i];
                // Layout sizes are cast to int, which drops any fraction (612.7 becomes 612), and
                // page numbers are 1-based, so index 0 is page 1.
                pageInfoList.AddItem(new PageInfo((int)page.PageLayoutSize.Width, (int)page.PageLayoutSize.Height, i + 1));
            }

            return pageInfoList;
        }

        internal override PreviewGenerator4 GeneratePreview(PreviewOptions options)
        {
            return new NotePageRenderer(options, document.GetValue());
        }

        #endregion
        #region Private members

        private DocumentStatistics CreateDocumentStatistics()
        {
            return GetIsLoaded() ? documentStatisticsProcessor.Calculate() : null;
        }

        private NoteInspectionPackage CreateInspectionPackage()
        {
            var inspectionPackage = new NoteInspectionPackage();

            // Populate Pages.
            var nodes = document.GetValue().GetChildNodes<Page>();
            NotePage[] pages = new NotePage[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
            {
                var page = new NotePage();
                page.SetAuthor(nodes[i].Author);
                // A page with no title, or with a title that has no text, gets a null title rather
                // than throwing.
                page.SetTitle(nodes[i].Title?.TitleText?.Text);
                page.SetCreationTime(nodes[i].CreationTime);
                page.SetLastModificationTime(nodes[i].LastModifiedTime);
                pages[i] = page;
            }
            inspectionPackage.SetPages(pages);

            return inspectionPackage;
        }

        #endregion
        /// <summary>
        /// Each source page is rebuilt as a new NotePage with the same four fields, then the base
        /// class copies the rest.
        /// </summary>
        internal override void CopyTo2(MetadataPackage package)
        {
            var notePackage = package as NoteRootPackage;

            NotePage page;
            // The array length comes from the source page count, so x fills every slot exactly
            // once.
            NotePage[] pages = new NotePage[InspectionPackage.Pages.Length];
            int x = 0;
            foreach (NotePage p in InspectionPackage.Pages)
            {
                page = new NotePage();
                page.SetAuthor(p.Author);
                page.SetTitle(p.Title);
                page.SetCreationTime(p.CreationTime);
                page.SetLastModificationTime(p.LastModificationTime);
                pages[x++] = page;
            }
            notePackage.InspectionPackage.SetPages(pages);

            base.CopyTo2(package);
        }
    }
}
