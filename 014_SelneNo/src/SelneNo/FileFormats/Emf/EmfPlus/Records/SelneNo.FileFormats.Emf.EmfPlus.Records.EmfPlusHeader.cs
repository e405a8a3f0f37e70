using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents "Header" record
    /// </summary>
    public sealed class EmfPlusHeader : EmfPlusControlRecordType
    {
        // Fields
        // ------------------------------------------------------
        #region Fields
        private int _emfPlusFlags;
        
        
        private int _logicalDpiX;
        
        
        private int _logicalDpiY;
        
        
        private EmfPlusGraphicsVersion _version;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusHeader" /> class.
        /// </summary>
        public EmfPlusHeader(EmfPlusRecord source)
            : base(source)
        {
            // The type is forced to header so that IsValid can pass even when the source record
            // had a different type.
            this.SetType(EmfPlusRecordType.EmfPlusHeader);
        }

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether [dual mode].
        /// </summary>
        /// <value><c>true</c> if [dual mode]; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// EmfPlusHeader has two versions - Dual and Emf+Only. Dual version has EMF,
        /// and other has no Emf.
        /// </remarks>
        public bool DualMode
        {
            get
            {
                // Bit 0 of the record flags marks dual mode. This is separate from the
                // VideoDisplay bit in EmfPlusFlags.
                return this.CheckFlag(0);
            }
            set
            {
                this.SetFlag(0, value);
            }
        }


        /// <summary>
        /// Video display
        /// </summary>
        public bool VideoDisplay
        {
            get
            {
                // Bit 0 of EmfPlusFlags is tested, not the record flags that DualMode reads.
                return (this.EmfPlusFlags & 0x00000001) > 0;
            }
            set
            {
                // Bit 0 is cleared before it is set again, so a false value clears it. Casting
                // inside unchecked avoids a compile-time overflow error for 0xFFFFFFFE.
                this.EmfPlusFlags &= unchecked((int)0xFFFFFFFE);
                if (value)
                {
                    this.EmfPlusFlags |= 1;
                }
            }
        }

        /// <summary>
        /// Gets or sets the emf plus flags.
        /// </summary>
        /// <value>The emf plus flags.</value>
        public int EmfPlusFlags
        {
            get
            {
                return _emfPlusFlags;
            }
            set
            {
                _emfPlusFlags = value;
            }
        }


        /// <summary>
        /// Gets or sets the logical dpi X.
        /// </summary>
        /// <value>The logical dpi X.</value>
        public int LogicalDpiX
        {
            get
            {
                return _logicalDpiX;
            }
            set
            {
                _logicalDpiX = value;
            }
        }


        /// <summary>
        /// Gets or sets the logical dpi Y.
        /// </summary>
        /// <value>The logical dpi Y.</value>
        public int LogicalDpiY
        {
            get
            {
                return _logicalDpiY;
            }
            set
            {
                _logicalDpiY = value;
            }
        }


        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        public EmfPlusGraphicsVersion Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }


        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        public bool IsValid
        {
            get
            {
                // All five checks must pass: the record type is header, Size is 28, DataSize is
                // 16, a version is present, and the metafile signature is 0xDBC01. The null check
                // on Version must stay before the signature read.
                return this.Type == EmfPlusRecordType.EmfPlusHeader && this.Size == 28 &&
                       this.DataSize == 16 && this.Version != null && this.Version.MetafileSignature == 0xDBC01;
            }
        }
        #endregion
    }
}
