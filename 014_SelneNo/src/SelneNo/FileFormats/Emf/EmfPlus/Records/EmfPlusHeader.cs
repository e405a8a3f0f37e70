using System;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// This record defines serialization and resolution information.
    /// </summary>
    public sealed class EmfPlusHeader : EmfPlusControlRecordType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmfPlusHeader"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public EmfPlusHeader(EmfPlusRecord source)
            : base(source)
        {
            // IsValid also requires this type, so the header must stay tagged after copying from
            // the source record.
            this.SetType(EmfPlusRecordType.EmfPlusHeader);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dual mode.
        /// </summary>
        public bool DualMode { get => TestFlag(0); set => SetFlag(0, value); }

        /// <summary>
        /// Video Display flag.
        /// </summary>
        public bool VideoDisplay
        {
            // Bit 0 of EmfPlusFlags, not of the record Flags that DualMode reads; the two bits are
            // independent.
            get => (this.EmfPlusFlags & 1) > 0;
            set
            {
                // Clearing bit 0 before setting it keeps every other bit of EmfPlusFlags
                // unchanged.
                this.EmfPlusFlags = this.EmfPlusFlags & ~1;
                if (value)
                {
                    this.EmfPlusFlags = this.EmfPlusFlags | 0x0001;
                }
            }
        }

        /// <summary>
        /// Only bit 0 is given meaning here, through VideoDisplay; other bits pass through
        /// untouched.
        /// </summary>
        private int emfPlusFlags;

        /// <summary>
        /// Gets or sets the EMF plus flags.
        /// </summary>
        public int EmfPlusFlags { get => this.emfPlusFlags; set => this.emfPlusFlags = value; }

        /// <summary>
        /// Gets or sets the logical dpi x.
        /// </summary>
        private int dpiX;

        /// <summary>
        /// Gets or sets the logical dpi x.
        /// </summary>
        public int LogicalDpiX { get => this.dpiX; set => this.dpiX = value; }

        /// <summary>
        /// Gets or sets the logical dpi Y.
        /// </summary>
        private int dpiY;

        /// <summary>
        /// Gets or sets the logical dpi y.
        /// </summary>
        public int LogicalDpiY { get => this.dpiY; set => this.dpiY = value; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        private EmfPlusGraphicsVersion version;

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        public EmfPlusGraphicsVersion Version { get => this.version; set => this.version = value; }

        /// <summary>
        /// Validates the header.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Size 28 is the 12-byte record header plus 16 bytes of data, so both sizes must
                // agree. A missing Version makes the header invalid rather than throwing.
                return (this.Type == EmfPlusRecordType.EmfPlusHeader && this.Size == 28 && this.DataSize == 16 && this.Version != null
                    && this.Version.MetafileSignature == 900097);
            }
        }
    }
}
