/*
 * Wraps a loaded Visio diagram so the watermarking pipeline can add watermarks to it, describe it,
 * preview it and write it back out. The constructor loads the diagram from the source stream,
 * fixes the save format from the detected file format, and builds the page collection that becomes
 * this content's children. ApplyWatermark turns the incoming options into a lock flag and a
 * placement. It then hands them to the strategy registry through AddWatermark, or to a single
 * page. The font helpers look up fonts by name and add new ones, keeping font IDs unique within
 * the diagram's font list.
 */
using GalnoRas.Watermark.Common;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Diagram;
using GalnoRas.Watermark.Watermarks;
using GalnoRas.Watermark.Watermarks.Results;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using FileFormatType = Aspose.Diagram.FileFormatType;
using SaveFileFormat = Aspose.Diagram.SaveFileFormat;

namespace GalnoRas.Watermark.Contents.Diagram
{
    /// <summary>
    /// Provides access to the Diagram(Microsoft Visio) file contents <br />
    /// Supported file types: VSDX, VSX, VTX, VDX
    /// </summary>
    [ComVisible(false)]
    public sealed class DiagramContent : Content
    {
        internal DiagramContent(StreamSlice document, WatermarkStrategyRegistry<ContentKind> container, Aspose.Diagram.FileFormatInfo formatInfo, DiagramLoadOptions loadOptions, WatermarkerSettings settings)
            : base(document, container, loadOptions, settings)
        {
            this.formatInfo = formatInfo;
            this.container = container;

            // The diagram has to exist before the page collection is built, because the collection
            // is created from GetDiagram().Pages.
            this.diagram = DiagramLoader.LoadDiagram(document.GetBaseStream());

            // The mapping runs here, so a format type with no save equivalent throws while the
            // content is being constructed, not at save time. The result is stored as an int and
            // cast back when saving.
            extensionSaveOptions = (int)GetSaveFormat(formatInfo.FileFormatType);

            pages = new DiagramPageCollection(this, GetDiagram().Pages, container);

            // Registers the pages as child contents, so work that walks children reaches each
            // page.
            SetChildren(Pages);
        }

        /// <summary>
        /// Returns a collection of pages in this document.
        /// </summary>
        public DiagramPageCollection Pages { get { return this.pages; } }

        /// <summary>
        /// The strategy registry that AddWatermark forwards to; the page collection receives the
        /// same instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly WatermarkStrategyRegistry<ContentKind> container;

        /// <summary>
        /// Computed once from the loaded file's format; for example, a VSDX source is written back
        /// as VSDX.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int extensionSaveOptions;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Aspose.Diagram.FileFormatInfo formatInfo;

        /// <summary>
        /// Created on first access by the HeaderFooter getter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DiagramHeaderFooter headerFooter;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DiagramPageCollection pages;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Aspose.Diagram.Diagram diagram;

        internal Aspose.Diagram.Diagram GetDiagram()
        {
            return diagram;
        }

        /// <summary>
        /// Header or footer settings.
        /// </summary>
        public DiagramHeaderFooter HeaderFooter
        {
            get
            {
                // One wrapper is reused for every access, so settings made through HeaderFooter
                // build up on the same object.
                if (headerFooter == null)
                {
                    headerFooter = new DiagramHeaderFooter(GetDiagram().HeaderFooter);
                }

                return headerFooter;
            }
        }

        internal AddWatermarkResult AddWatermark(Watermark watermark, DiagramWatermarkPlacementType placementType, FlagState flags)
        {
            // Placement and lock flag travel together as a single SettingsCollection, which lets
            // the registry's strategies read both.
            DiagramWatermarkPlacement placement = new DiagramWatermarkPlacement();
            placement.SetPlacement(placementType);
            SettingsBase[] flagsList = {
                flags,
                placement,
            };
            SettingsCollection combinedFlags = new SettingsCollection(flagsList);

            // Which strategy runs is decided inside the registry from this content and the
            // combined settings.
            AddWatermarkResult addResult = container.AddWatermark(this, watermark, combinedFlags);
            return addResult;
        }

        internal override void SaveAs(string path)
        {
            SaveAs(path, new DiagramSaveOptions());
        }

        internal override void SaveAs(string path, SaveOptions options)
        {
            // The output format is the one mapped from the loaded file at construction, written to
            // the given path.
            GetDiagram().Save(path, (SaveFileFormat) extensionSaveOptions);
        }

        internal override void SaveAs(Stream stream)
        {
            SaveAs(stream, new DiagramSaveOptions());
        }

        internal override void SaveAs(Stream stream, SaveOptions options)
        {
            GetDiagram().Save(stream, (SaveFileFormat) extensionSaveOptions);
        }

        internal override void ApplyWatermark(Watermark watermark, WatermarkOptions options)
        {
            if (watermark is TextWatermark textWatermark)
            {
                // Font sources are set through Aspose's static FontConfigs, so the folder affects
                // font lookup globally, not only for this document.
                if (!string.IsNullOrWhiteSpace(textWatermark.Font.FolderPath))
                {
                    Aspose.Diagram.FontConfigs.SetFontSources(new Aspose.Diagram.FontSourceBase[]
                    {
                        new Aspose.Diagram.FolderFontSource(textWatermark.Font.FolderPath, true),
                    });
                }
            }

            // For shape options, the caller chooses the placement, and IsLocked becomes the
            // enabled state of the flag.
            if (options is DiagramShapeWatermarkOptions shapeOptions)
            {
                DiagramWatermarkPlacementType placementType = shapeOptions.PlacementType;
                FlagState flags = new FlagState();
                flags.SetEnabled(shapeOptions.IsLocked);
                AddWatermark(watermark, placementType, flags);
            }
            else if(options is DiagramPageWatermarkOptions pageOptions)
            {
                FlagState flags = new FlagState();
                flags.SetEnabled(pageOptions.IsLocked);

                // A PageIndex of -1 means every foreground page through the registry; any other
                // value watermarks only that page, through the page wrapper.
                if (pageOptions.PageIndex == -1)
                {
                    AddWatermark(watermark, DiagramWatermarkPlacementType.ForegroundPages, flags);
                }
                else
                {
                    var page = Pages[pageOptions.PageIndex];

                    page.ApplyWatermark(watermark, flags);
                }
            }
            else
            {
                // Options of any other kind fall back to foreground pages with default flags.
                AddWatermark(watermark, DiagramWatermarkPlacementType.ForegroundPages, new FlagState());
            }
        }

        internal override void GeneratePreview(PreviewOptions options)
        {
            // Renders the pages of the underlying diagram according to the preview options.
            new DiagramPreviewRenderer(options, GetDiagram()).RenderPages();
        }

        internal override void OnBeforeSearch()
        {
            // Completes the page collection before a search walks it.
            Pages.AddMissingPages();
        }

        internal override IDocumentInfo GetDocumentInfo()
        {
            IList<PageInfo> pageInfos;

            try
            {
                int index;

                pageInfos = new List<PageInfo>(Pages.Count);

                for (index = 0; index < Pages.Count; index++)
                {
                    DiagramPage page = Pages[index];

                    // Page numbers are 1-based, so index 0 is reported as page 1.
                    pageInfos.Add(new PageInfo(index + 1, page.Width, page.Height));
                }

                // The page count is taken from the underlying diagram rather than from the Pages
                // wrapper.
                int count = GetDiagram().Pages.Count;
                bool isEncrypted = false;
                long size = GetSource().GetLength();

                return new DocumentInfo3(GetFileType(), isEncrypted, count, size, pageInfos);
            }
            catch
            {
                return DocumentInfo3.Empty;
            }
        }

        /// <summary>
        /// Returns the specific type of the file.
        /// </summary>
        internal override FileType GetFileType()
        {
            FileType type = DiagramContentLoader.ToFileType(formatInfo.FileFormatType);

            return type;
        }

        internal override void OnPrepare()
        {
            // Adds an evaluation watermark, centered in every direction and locked, on foreground
            // pages. It also writes the same text into the header center in 12-point red type with
            // a zero header margin.
            DefaultWatermark watermark = EvaluationLimits.CreateEvaluationWatermark();

            watermark.HorizontalAlignment = HorizontalAlignment.Center;
            watermark.VerticalAlignment = VerticalAlignment.Center;
            watermark.TextAlignment = TextAlignment.Center;

            FlagState flags = new FlagState();
            flags.SetEnabled(true);
            AddWatermark(watermark, DiagramWatermarkPlacementType.ForegroundPages, flags);

            HeaderFooter.GetHeaderFooter().HeaderCenter = watermark.Text;

            HeaderFooter.Font.Size = 12;
            HeaderFooter.Font.FamilyName = watermark.Font.FamilyName;
            HeaderFooter.TextColor = GalnoRas.Watermark.Watermarks.Color.Red;
            HeaderFooter.HeaderMargin = 0;
        }

        /// <summary>
        /// Returns a font ID by the font name.
        /// </summary>
        internal int FindFontId(string fontName)
        {
            foreach (Aspose.Diagram.Font font in GetDiagram().Fonts)
            {
                // The comparison is case-insensitive under the invariant culture, so "arial"
                // matches "Arial". The first match wins, and -1 means no font has that name.
                if (string.Compare(font.Name, fontName, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    int fontId = font.ID;

                    return fontId;
                }
            }

            return -1;
        }

        /// <summary>
        /// Add a new font to the document and returns it's id.
        /// </summary>
        internal int AddFont(string fontName)
        {
            Aspose.Diagram.Font font = new Aspose.Diagram.Font();
            font.Name = fontName;

            // The ID is one above the largest existing ID, so it cannot collide with a font
            // already in the list.
            int fontId = GetNewFontId();
            font.ID = fontId;

            GetDiagram().Fonts.Add(font);

            return fontId;
        }

        /// <summary>
        /// Returns false if the Diagram file is VDX, VSX or VTX.
        /// </summary>
        internal bool IsEditableFormat()
        {
            // VDX, VSX and VTX return false; every other format type returns true.
            if (formatInfo.FileFormatType == FileFormatType.Vdx)
            {
                return false;
            }

            if (formatInfo.FileFormatType == FileFormatType.Vsx)
            {
                return false;
            }

            return formatInfo.FileFormatType != FileFormatType.Vtx;
        }

        private SaveFileFormat GetSaveFormat(FileFormatType format)
        {
            switch (format)
            {
                case FileFormatType.Vdx:
                {
                    return SaveFileFormat.Vdx;
                }
                case FileFormatType.Vsx:
                {
                    return SaveFileFormat.Vsx;
                }
                case FileFormatType.Vtx:
                {
                    return SaveFileFormat.Vtx;
                }
                case FileFormatType.Vsdx:
                {
                    return SaveFileFormat.Vsdx;
                }
                case FileFormatType.Vstx:
                {
                    return SaveFileFormat.Vstx;
                }
                case FileFormatType.Vssx:
                {
                    return SaveFileFormat.Vssx;
                }
                case FileFormatType.Vsdm:
                {
                    return SaveFileFormat.Vsdm;
                }
                case FileFormatType.Vssm:
                {
                    return SaveFileFormat.Vssm;
                }
                case FileFormatType.Vstm:
                {
                    return SaveFileFormat.Vstm;
                }
                // Any format without a case is logged and then raised as
                // UnsupportedFileTypeException.
                default:
                {
                    var ex = new UnsupportedFileTypeException();
                    GetSettings2().LogError(ex, "{0} is not supported for now.", new object[] { format });
                    throw ex;
                }
            }
        }

        private int GetNewFontId()
        {
            // Starting from 0 makes an empty font list yield 1; existing IDs 0, 3 and 7 yield 8.
            int maxFontId = 0;
            foreach (Aspose.Diagram.Font font in GetDiagram().Fonts)
            {
                if (font.ID > maxFontId)
                {
                    maxFontId = font.ID;
                }
            }

            return maxFontId + 1;
        }
    }
}
