using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GalnoRas.Parser.Options
{
    using GalnoRas.Parser.Data;

    /// <summary>
    /// Represents options that specifies the barcode recognition.
    /// </summary>
    public sealed class BarcodeOptions
    {
        /// <summary>
        /// Private copy of the caller's array, so later changes to the caller's array do not reach
        /// these options.
        /// </summary>
        private readonly string[] codeTypes;
        private bool allowIncorrectBarcodes;
        private float? dimension;
        private QualityMode imageQuality;
        private QualityMode barcodeQuality;
        private Rectangle rectangle;
        private IReadOnlyList<string> codeTypeList;
        private PagePreviewOptions pagePreviewOptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeOptions"/> class.
        /// </summary>
        /// <param name="rectangle">A specified rectangular area is used to filter barcodes within this area.</param>
        /// <param name="imageQuality">Gets or sets the image recognition quality mode.</param>
        /// <param name="barcodeQuality">Gets or sets the barcode recognition quality mode.</param>
        /// <param name="dimension">Gets or sets the barcode recognition dimension.</param>
        /// <param name="allowIncorrectBarcodes">Determines whether incorrect barcodes can be returned.</param>
        /// <param name="codeTypes">The code types.</param>
        public BarcodeOptions(Rectangle rectangle, QualityMode imageQuality, QualityMode barcodeQuality, float? dimension, bool allowIncorrectBarcodes, params string[] codeTypes)
        {
            // A null codeTypes yields an empty array rather than a null, so CodeTypes is never
            // null after construction.
            this.codeTypes = new string[codeTypes?.Length ?? 0];
            for (int i = 0; i < this.codeTypes.Length; i++)
            {
                // Element-wise copy; the strings themselves are shared, which is harmless because
                // strings are immutable.
                this.codeTypes[i] = codeTypes[i];
            }

            this.Rectangle = rectangle;
            this.ImageQuality = imageQuality;
            this.BarcodeQuality = barcodeQuality;
            this.Dimension = dimension;
            this.AllowIncorrectBarcodes = allowIncorrectBarcodes;
            // Wraps the private copy read-only, but the setter can later replace the whole list,
            // including with null.
            this.CodeTypes = new ReadOnlyCollection<string>(this.codeTypes);
        }

        /// <summary>
        /// Converts the options to the internal recognition settings.
        /// </summary>
        /// <param name="documentPageCount">The document page count.</param>
        /// <returns>Recognition settings.</returns>
        internal RecognitionSettings2 ToNativeOptions(int documentPageCount)
        {
            // Without preview options, pages are rendered in Auto format using the document page
            // count supplied by the caller; otherwise the caller's preview options decide
            // rendering.
            PagePreviewSettings c = this.PagePreviewOptions == null ? new PagePreviewSettings(PagePreviewFormat.Auto, documentPageCount) :this.PagePreviewOptions.ToRenderOptions();
            // Passes the current property values, so changes made after construction are reflected
            // in each call.
            return new RecognitionSettings2(this.Rectangle, this.ImageQuality, this.BarcodeQuality, this.Dimension, this.AllowIncorrectBarcodes, c, this.CodeTypes);
        }

        /// <summary>
        /// Gets or sets a value indicating whether incorrect barcodes can be returned.
        /// Incorrect barcodes are returned only in the cases when it is impossible to define their type.
        /// </summary>
        public bool AllowIncorrectBarcodes
        {
            get => this.allowIncorrectBarcodes;
            set => this.allowIncorrectBarcodes = value;
        }

        /// <summary>
        /// Gets or sets the dimension that affects the recognition for linear and two-dimensional barcodes.
        /// The value is specified in pixels.
        /// </summary>
        public float? Dimension
        {
            get => this.dimension;
            set => this.dimension = value;
        }

        /// <summary>
        /// Gets or sets the image recognition quality mode.
        /// </summary>
        public QualityMode ImageQuality
        {
            get => this.imageQuality;
            set => this.imageQuality = value;
        }

        /// <summary>
        /// Gets or sets the barcode recognition quality mode.
        /// </summary>
        public QualityMode BarcodeQuality
        {
            get => this.barcodeQuality;
            set => this.barcodeQuality = value;
        }

        /// <value>
        /// A specified rectangular area is used to filter barcodes within this area.
        /// </value>
        public Rectangle Rectangle
        {
            get => this.rectangle;
            set => this.rectangle = value;
        }
        /// <summary>
        /// Gets a collection of code types to recognize.
        /// </summary>
        public IReadOnlyList<string> CodeTypes
        {
            get => this.codeTypeList;
            // The setter accepts any list, so callers can bypass the defensive copy made in the
            // constructor.
            set => this.codeTypeList = value;
        }

        /// <summary>
        /// Gets or sets <see cref="PagePreviewOptions"/> which is used to apply to barcodeOptions.
        /// </summary>
        public PagePreviewOptions PagePreviewOptions
        {
            get => this.pagePreviewOptions;
            set => this.pagePreviewOptions = value;
        }
    }
}
