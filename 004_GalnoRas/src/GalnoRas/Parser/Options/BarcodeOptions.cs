namespace GalnoRas.Parser.Options
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    using GalnoRas.Parser.Data;

    /// <summary>
    /// Barcode Options.
    /// </summary>
    [ComVisibleAttribute(false)]
    public sealed class BarcodeOptions
    {
        #region Fields

        /// <summary>
        /// All settings are fixed at construction, and no member changes them afterwards.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool allowIncorrectBarcodes;

        /// <summary>
        /// A null dimension means no dimension was given.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly float? dimension;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly QualityMode imageQuality;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly QualityMode barcodeQuality;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly GalnoRas.Parser.Data.Rectangle rectangle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IReadOnlyList<string> codeTypesList;

        /// <summary>
        /// This is a private copy of the code types. Only the read-only wrapper in codeTypesList is
        /// exposed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string[] codeTypes;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BarcodeOptions"/> class.
        /// </summary>
        /// <param name="rectangle">Barcode area.</param>
        /// <param name="imageQuality">Image quality.</param>
        /// <param name="barcodeQuality">Barcode quality.</param>
        /// <param name="dimension">Optional barcode dimension.</param>
        /// <param name="allowIncorrectBarcodes">Allows or not parsing incorrect barcodes. Optional.</param>
        /// <param name="codeTypes">Code types to filter barcode results.</param>
        public BarcodeOptions(
            GalnoRas.Parser.Data.Rectangle rectangle, 
            QualityMode imageQuality, 
            QualityMode barcodeQuality, 
            float? dimension, 
            bool allowIncorrectBarcodes, 
            params string[] codeTypes)
        {
            // The caller's array is copied, so later changes to it do not affect these options.
            // Passing an explicit null gives an empty list, and so does passing no code types.
            this.codeTypes = new string[codeTypes == null ? 0 : codeTypes.Length];
            for (int i = 0; i < this.codeTypes.Length; i++)
            {
                this.codeTypes[i] = codeTypes[i];
            }

            this.rectangle = rectangle;
            this.imageQuality = imageQuality;
            this.barcodeQuality = barcodeQuality;
            this.dimension = dimension;
            this.allowIncorrectBarcodes = allowIncorrectBarcodes;
            // The wrapper is built over the private copy, so callers of CodeTypes cannot add,
            // remove or replace entries.
            this.codeTypesList = new System.Collections.ObjectModel.ReadOnlyCollection<string>(
                this.codeTypes);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Allows or not parsing incorrect barcodes.
        /// </summary>
        public bool AllowIncorrectBarcodes
        {
            get
            {
                return this.allowIncorrectBarcodes;
            }
        }

        /// <summary>
        /// Barcode dimension.
        /// </summary>
        public float? Dimension
        {
            get
            {
                return this.dimension;
            }
        }

        /// <summary>
        /// Image quality.
        /// </summary>
        public QualityMode ImageQuality
        {
            get
            {
                return this.imageQuality;
            }
        }

        /// <summary>
        /// Barcode quality.
        /// </summary>
        public QualityMode BarcodeQuality
        {
            get
            {
                return this.barcodeQuality;
            }
        }

        /// <summary>
        /// Barcode area.
        /// </summary>
        public GalnoRas.Parser.Data.Rectangle Rectangle
        {
            get
            {
                return this.rectangle;
            }
        }

        /// <summary>
        /// Code types to filter barcode results.
        /// </summary>
        public IReadOnlyList<string> CodeTypes
        {
            get
            {
                // The same wrapper instance is returned on every read.
                return this.codeTypesList;
            }
        }

        #endregion
    }
}
