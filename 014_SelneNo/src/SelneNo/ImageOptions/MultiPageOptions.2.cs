using System;

namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Represents multi page-based images inner options.
    /// </summary>
    [Configuration(FormatKind.Serializable)]
    public partial class MultiPageOptions
    {
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        [DefaultConstructor]
        public MultiPageOptions()
        {
            // Mode is set through its property so the mode checks run; AllPages needs neither
            // Pages nor PageTitles, so this never throws.
            this.Mode = MultiPageMode.AllPages;
        }

        /// <summary>
        /// Options constructor.
        /// </summary>
        /// <param name="pages">Exporting pages.</param>
        public MultiPageOptions(int[] pages)
        {
            // Pages must be assigned before Mode, because setting Mode to Pages throws unless
            // Pages is non-empty. A null array throws from the negative-value check before Mode is
            // reached.
            this.Pages = pages;
            this.Mode = MultiPageMode.Pages;
        }

        /// <summary>
        /// Options constructor.
        /// </summary>
        /// <param name="pages">Exporting pages.</param>
        /// <param name="exportArea">Sets the dimension of the export area.
        /// If rect does not equal Rectangle.Empty, it will be used for clipping the source image.
        /// If rect equals Rectangle.Empty, the whole source image is exporting, then the source image will be divided into the parts.</param>
        public MultiPageOptions(int[] pages, Rectangle exportArea)
        {
            // Pages comes first for the same reason: the Mode setter validates against the pages
            // already stored.
            this.Pages = pages;
            this.ExportArea = exportArea;
            this.Mode = MultiPageMode.Pages;
        }

        /// <summary>
        /// Options constructor.
        /// </summary>
        /// <param name="pageTitles">Exporting pages titiles. Supported by: <see cref="SelneNo.FileFormats.Cmx.CmxImage"/>, <see cref="SelneNo.FileFormats.Otg.OtgImage"/>, <see cref="SelneNo.FileFormats.Odg.OdgImage"/>,<see cref="SelneNo.FileFormats.RenderResourceFormats.Pdf.PdfImage"/>, <see cref="SelneNo.FileFormats.Svg.SvgImage"/>.</param>
        public MultiPageOptions(string[] pageTitles)
        {
            // Titles must be stored before Mode, since switching to Titles throws when PageTitles
            // is null or empty.
            this.PageTitles = pageTitles;
            this.Mode = MultiPageMode.Titles;
        }

        /// <summary>
        /// Options constructor.
        /// </summary>
        /// <param name="pageTitles">Exporting pages titiles. Supported by: <see cref="SelneNo.FileFormats.Cmx.CmxImage"/>, <see cref="SelneNo.FileFormats.Otg.OtgImage"/>, <see cref="SelneNo.FileFormats.Odg.OdgImage"/>,<see cref="SelneNo.FileFormats.RenderResourceFormats.Pdf.PdfImage"/>, <see cref="SelneNo.FileFormats.Svg.SvgImage"/>.</param>
        /// <param name="exportArea">Sets the dimension of the export area.
        /// If rect does not equal Rectangle.Empty, it will be used for clipping the source image.
        /// If rect equals Rectangle.Empty, the whole source image is exporting, then the source image will be divided into the parts.</param>
        public MultiPageOptions(string[] pageTitles, Rectangle exportArea)
        {
            this.PageTitles = pageTitles;
            this.ExportArea = exportArea;
            this.Mode = MultiPageMode.Titles;
        }

        /// <summary>
        /// Options constructor.
        /// </summary>
        /// <param name="ranges">Exporting ranges.</param>
        public MultiPageOptions(IntRange[] ranges)
        {
            // InitPages has to fill Pages before Mode is set to Range, which throws if no pages
            // were produced.
            InitPages(ranges);
            this.Mode = MultiPageMode.Range;
        }

        /// <summary>
        /// Options constructor.
        /// </summary>
        /// <param name="ranges">Exporting ranges.</param>
        /// <param name="exportArea">Sets the dimension of the export area.
        /// If rect does not equal Rectangle.Empty, it will be used for clipping the source image.
        /// If rect equals Rectangle.Empty, the whole source image is exporting, then the source image will be divided into the parts.</param>
        public MultiPageOptions(IntRange[] ranges, Rectangle exportArea)
        {
            InitPages(ranges);
            this.ExportArea = exportArea;
            this.Mode = MultiPageMode.Range;
        }

        /// <summary>
        /// Options constructor.
        /// </summary>
        /// <param name="range">Exporting range.</param>
        public MultiPageOptions(IntRange range)
        {
            // A single range still produces Pages mode rather than Range, so only the page list
            // built by InitPages is checked.
            InitPages(new IntRange[] { range });
            this.Mode = MultiPageMode.Pages;
        }

        /// <summary>
        /// Options constructor.
        /// </summary>
        /// <param name="range">Exporting range.</param>
        /// <param name="exportArea">Sets the dimension of the export area.
        /// If rect does not equal Rectangle.Empty, it will be used for clipping the source image.
        /// If rect equals Rectangle.Empty, the whole source image is exporting, then the source image will be divided into the parts.</param>
        public MultiPageOptions(IntRange range, Rectangle exportArea)
        {
            InitPages(new IntRange[] { range });
            this.ExportArea = exportArea;
            this.Mode = MultiPageMode.Pages;
        }

        /// <summary>
        /// Options constructor.
        /// </summary>
        /// <param name="page">Exporting page.</param>
        public MultiPageOptions(int page)
        {
            // Pages is assigned before Mode, because the Mode setter validates the stored pages.
            this.Pages = new int[] { page };
            this.Mode = MultiPageMode.Pages;
        }

        /// <summary>
        /// Options constructor.
        /// </summary>
        /// <param name="page">Exporting page.</param>
        /// <param name="exportArea">Sets the dimension of the export area.
        /// If rect does not equal Rectangle.Empty, it will be used for clipping the source image.
        /// If rect equals Rectangle.Empty, the whole source image is exporting, then the source image will be divided into the parts.</param>
        public MultiPageOptions(int page, Rectangle exportArea)
        {
            // As with the single-page constructor, Pages is assigned before Mode.
            this.Pages = new int[] { page };
            this.ExportArea = exportArea;
            this.Mode = MultiPageMode.Pages;
        }

        #endregion // Constructors

        #region Properties
        /// <summary>
        /// Gets an array of pages to export.
        /// </summary>
        public int[] Pages
        {
            get
            {
                return this.m_pages;
            }
            set
            {
                // Values are checked before they are stored, so a rejected array leaves the
                // previous pages in place. An empty array passes this check, but a later switch to
                // Pages or Range mode rejects it.
                this.CheckPagesContainsCorrectValues(value);
                this.m_pages = value;
            }
        }

        /// <summary>
        /// Gets an array of pages titiles to export. Supported by: <see cref="SelneNo.FileFormats.Cmx.CmxImage"/>, <see cref="SelneNo.FileFormats.Otg.OtgImage"/>, <see cref="SelneNo.FileFormats.Odg.OdgImage"/>,<see cref="SelneNo.FileFormats.RenderResourceFormats.Pdf.PdfImage"/>, <see cref="SelneNo.FileFormats.Svg.SvgImage"/>.
        /// </summary>
        public string[] PageTitles
        {
            get
            {
                return this.m_pageTitles;
            }
            set
            {
                this.m_pageTitles = value;
            }
        }

        /// <summary>
        /// Gets the time interval in seconds.
        /// </summary>
        public TimeInterval TimeInterval
        {
            get
            {
                return this.m_timeInterval;
            }
            set
            {
                this.m_timeInterval = value;
            }
        }

        /// <summary>
        /// Gets vector images rasterization options by page number.
        /// Works with <see cref="SelneNo.FileFormats.Cmx.CmxImage" />, <see cref="SelneNo.FileFormats.Dicom.DicomImage" />,
        /// <see cref="SelneNo.FileFormats.Djvu.DjvuImage" />, <see cref="SelneNo.FileFormats.Dxf.DxfImage" />,
        /// <see cref="SelneNo.FileFormats.Emf.EmfImage" />, <see cref="SelneNo.FileFormats.Psd.PsdImage" />,
        /// <see cref="SelneNo.FileFormats.Tiff.TiffImage" />, <see cref="SelneNo.FileFormats.Wmf.WmfImage" />
        /// </summary>
        public VectorRasterizationOptions[] PageRasterizationOptions
        {
            get
            {
                return this.m_pageRasterizationOptions;
            }
            set
            {
                this.m_pageRasterizationOptions = value;
            }
        }

        /// <summary>
        /// Gets the dimension of the export area.
        /// If rect does not equal Rectangle.Empty, it will be used for clipping the source image.
        /// If rect equals Rectangle.Empty, the whole source image is exporting, then the source image will be divided into the parts.
        /// </summary>
        public Rectangle ExportArea
        {
            get
            {
                return m_rect;
            }
            set
            {
                m_rect = value;
            }
        }

        /// <summary>
        /// Gets the mode of exporting.
        /// </summary>
        public MultiPageMode Mode
        {
            get
            {
                return this.m_mode;
            }
            set
            {
                // Subclasses may veto a mode here before the property checks run. If either call
                // throws, the mode stays unchanged.
                CheckModeAvailability(value);
                // This checks only the pages or titles already stored. Changing Pages or
                // PageTitles after the mode is set is not re-validated.
                this.CheckProperties(value);
                this.m_mode = value;
            }
        }

        /// <summary>
        /// Gets or sets array with names of output layers.
        /// </summary>
        public string[] OutputLayersNames
        {
            get
            {
                return this.outputLayersNames;
            }
            set
            {
                this.outputLayersNames = value;
            }
        }

        /// <summary>
        /// Determines whether all page`s layers are merged into a single output file when saving.
        /// </summary>
        public bool MergeLayers
        {
            get { return this.mergeLayers; }
            set { this.mergeLayers = value; }
        }
        #endregion // Properties

        #region fields
        [Serialized]
        private bool mergeLayers;
        [Serialized]
        private string[] outputLayersNames;
        [Serialized]
        private Rectangle m_rect = Rectangle.Empty;
        [Serialized]
        private MultiPageMode m_mode = MultiPageMode.AllPages;
        [Serialized]
        private int[] m_pages;
        [Serialized]
        private string[] m_pageTitles;
        [Serialized]
        private TimeInterval m_timeInterval;
        [Serialized]
        private VectorRasterizationOptions[] m_pageRasterizationOptions;
        #endregion // fields

        /// <summary>
        /// Does nothing by default. Overrides throw to reject modes a format cannot handle.
        /// </summary>
        protected virtual void CheckModeAvailability(MultiPageMode mode)
        {
        }

        #region Methods
        /// <summary>
        /// Pages and Range both read m_pages, because ranges are expanded into the page list.
        /// AllPages and other modes need no data.
        /// </summary>
        private void CheckProperties(MultiPageMode a)
        {
            switch (a)
            {
                case MultiPageMode.Pages:
                case MultiPageMode.Range:
                    if (this.m_pages == null || this.m_pages.Length == 0)
                    {
                        throw new ArgumentException("Pages does not specify.");
                    }

                    break;
                case MultiPageMode.Titles:
                    if (this.m_pageTitles == null || this.m_pageTitles.Length == 0)
                    {
                        throw new ArgumentException("PageTitles does not specify.");
                    }

                    break;
            }
        }

        /// <summary>
        /// Only negative numbers are rejected; duplicates and pages past the document end pass. A
        /// null array throws on enumeration, before any value is stored.
        /// </summary>
        private void CheckPagesContainsCorrectValues(int[] pages)
        {
            foreach (int page in pages)
            {
                if (page < 0)
                {
                    throw new ArgumentException("Pages cannot contain negative values.");
                }
            }
        }
        #endregion // Methods
    }
}
