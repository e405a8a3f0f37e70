using System.Collections.Generic;
using SelneNo.ImageOptions;
using GalnoRas.Signature.Domain;
using System.Drawing;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The class is used to export signed document pages as images.
    /// </summary>
    public class ExportImageSaveOptions : ImagesSaveOptions
    {
        #region Field declaration

        /// <summary>
        /// Nullable here, unlike the sign options; ApplyDefaults sets it to 1.
        /// </summary>
        private int? documentPageNumber;
        private bool exportAllPages;
        private PagesSetup pageSetup;
        private int pageColumns;
        private Color? borderColor;
        private ExtendedDashStyle borderDashStyle;
        private int borderWeight;
        // Gets or sets a value indicating whether [TIFF multipage]. Used when ImageFileFormat is set to Tiff
        private bool tiffMultipage;
        #endregion

        #region Constructors

        
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportImageSaveOptions"/> class.
        /// </summary>
        public ExportImageSaveOptions()
        {
            // PNG output, page 1, and no border. ExportAllPages, TiffMultipage and the flatten
            // flag keep their false field defaults.
            ApplyDefaults();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportImageSaveOptions"/> class.
        /// </summary>
        /// <param name="fileFormat">Output image format.</param>
        public ExportImageSaveOptions(ImagesSaveFileFormat fileFormat)
        {
            // Defaults run first, so the chosen format replaces the PNG default.
            ApplyDefaults();
            FileFormat = fileFormat;
        }

        #endregion

        #region Properties
        /// <summary>
        /// The document page number to export.
        /// First page has number "1". 
        /// If current property property is setup the OutPagesSetup has no affect.
        /// </summary>
        public int? DocumentPageNumber
        {
            get { return documentPageNumber; }
            set { documentPageNumber = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [export all pages].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [export all pages]; otherwise, <c>false</c>.
        /// </value>
        public bool ExportAllPages
        {
            get { return exportAllPages; }
            set { exportAllPages = value; }
        }

        /// <summary>
        /// The document pages which will be signed.
        /// First page has number "1".
        /// If current property is setup, the <see cref="DocumentPageNumber"/> has no affect.        
        /// </summary>
        public PagesSetup PagesSetup
        {
            get { return pageSetup; }
            set { pageSetup = value; }
        }

        /// <summary>
        /// The number of columns of exported pages
        /// </summary>
        public int PageColumns
        {
            get { return pageColumns; }
            set { pageColumns = value; }
        }
        
        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <value>
        /// The color of the border.
        /// </value>
        public Color? BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the border style.
        /// </summary>
        /// <value>
        /// The border dash style.
        /// </value>
        public ExtendedDashStyle BorderDashStyle
        {
            get { return borderDashStyle; }
            set
            {
                borderDashStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the border weight value.
        /// </summary>
        /// <value>
        /// The border weight.
        /// </value>
        public int BorderWeight
        {
            get { return borderWeight; }
            set
            {
                borderWeight = value;
            }
        }
      
        /// <summary>
        /// Gets or sets a value indicating whether [TIFF multipage]. Used when ImageFileFormat is set to Tiff
        /// </summary>
        /// <value>
        ///   <c>true</c> if [TIFF multipage]; otherwise, <c>false</c>.
        /// </value>
        public bool TiffMultipage
        {
            get { return tiffMultipage; }
            set { tiffMultipage = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Internal-only state, set through methods rather than public properties.
        /// </summary>
        private string outputSuffix;
        private bool flatten;

        /// <summary>
        /// Gets the output suffix.
        /// </summary>
        /// <returns></returns>
        internal string GetOutputSuffix()
        {
            return outputSuffix;
        }

        /// <summary>
        /// Sets the output suffix.
        /// </summary>
        /// <param name="outputSuffix">The output suffix.</param>
        internal void SetOutputSuffix(string outputSuffix)
        {
            this.outputSuffix = outputSuffix;
        }

        /// <summary>
        /// Gets a value indicating whether [flatten].
        /// </summary>
        /// <returns></returns>
        internal bool GetFlatten()
        {
            return flatten;
        }

        /// <summary>
        /// Sets the flatten flag.
        /// </summary>
        /// <param name="flatten">if set to <c>true</c> [flatten].</param>
        internal void SetFlatten(bool flatten)
        {
            this.flatten = flatten;
        }

        /// <summary>
        /// Initializes the options
        /// </summary>
        internal void ApplyDefaults()
        {
            // The suffix starts as an empty string rather than null.
            SetOutputSuffix(string.Empty);
            FileFormat = ImagesSaveFileFormat.Png;
            // A new PagesSetup per instance, so PagesSetup is not null unless a caller sets it so.
            PagesSetup = new PagesSetup();
            DocumentPageNumber = 1;
            PageColumns = 0;
            // A transparent color together with zero weight means no border is drawn by default.
            BorderColor = Color.Transparent;
            BorderDashStyle = ExtendedDashStyle.Default;
            BorderWeight = 0; //indicator that border it is not required
        }
        
        /// <summary>
        /// Gets the pages list.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        internal List<int> SelectExportPages(int count)
        {
            // Resolved against count, the number of document pages. ExportAllPages takes the place
            // of SignAllPages here.
            return PageNumberResolver.ResolvePages(ExportAllPages, PagesSetup, DocumentPageNumber, count);
        }
        #endregion
    }
}
