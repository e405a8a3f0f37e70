using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that specifies the graphics state when rasterizing
    /// the previewed document. A meta-client typically includes one
    /// <see cref="EmfPlusSetTsGraphics"/> record in the metafile, but some
    /// implementations of the meta-server might include multiple records
    /// because they generate a metafile as the result of processing, for
    /// example, display postscript graphics.
    /// </summary>
    public sealed class EmfPlusSetTsGraphics : EmfPlusTerminalServerRecordType
    {
        /// <summary>
        /// Every field below is a plain value set after construction; none is derived from the
        /// flags.
        /// </summary>
        private EmfPlusSmoothingMode antiAliasMode;

        private EmfPlusTextRenderingHint textRenderHint;

        private EmfPlusCompositingMode compositingMode;

        private EmfPlusCompositingQuality compositingQuality;

        private short renderOriginX;

        private short renderOriginY;

        private short textContrast;

        private EmfPlusFilterType filterType;

        private EmfPlusPixelOffsetMode pixelOffset;

        /// <summary>
        /// Held by reference with no copy, so it may be null.
        /// </summary>
        private Matrix worldToDevice;

        /// <summary>
        /// Meaningful only when HavePalette is set; it may be null otherwise.
        /// </summary>
        private EmfPlusPalette palette;

        /// <summary>
        /// Only the two flag properties read from the source record; all other values are set
        /// separately.
        /// </summary>
        public EmfPlusSetTsGraphics(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the colors in 
        /// <see cref="EmfPlusPalette.PaletteEntries"/> represent the 
        /// VGA screen colors.
        /// </summary>
        public bool BasicVgaColors
        {
            get
            {
                // Read-only, because this class gives no way to change the flag.
                return this.dmna(1);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the rasterizer uses the colors in
        /// <see cref="EmfPlusPalette.PaletteEntries"/> instead of the system palette when
        /// rasterizing the previewed document.
        /// </summary>
        public bool HavePalette
        {
            get
            {
                // Bit position 0. When it is clear, the Palette property is not used.
                return this.dmna(0);
            }
        }

        /// <summary>
        /// Gets or sets value of the antialias mode used when rasterizing the
        /// previewed document.
        /// </summary>
        public EmfPlusSmoothingMode AntiAliasMode
        {
            get
            {
                return this.antiAliasMode;
            }
            set
            {
                this.antiAliasMode = value;
            }
        }

        /// <summary>
        /// Gets or sets value of the text rendering mode used when rasterizing
        /// the previewed document.
        /// </summary>
        public EmfPlusTextRenderingHint TextRenderHint
        {
            get
            {
                return this.textRenderHint;
            }
            set
            {
                this.textRenderHint = value;
            }
        }

        /// <summary>
        /// Gets or sets value of the compositing mode that should be used
        /// when rasterizing the previewed document.
        /// </summary>
        public EmfPlusCompositingMode CompositingMode
        {
            get
            {
                return this.compositingMode;
            }
            set
            {
                this.compositingMode = value;
            }
        }

        /// <summary>
        /// Gets or sets value of the compositing quality used when rasterizing
        /// the previewed document.
        /// </summary>
        public EmfPlusCompositingQuality CompositingQuality
        {
            get
            {
                return this.compositingQuality;
            }
            set
            {
                this.compositingQuality = value;
            }
        }

        /// <summary>
        /// Gets or sets value of the X coordinate of the rendering origin for use
        /// with dithering when rasterizing the previewed document.
        /// </summary>
        public short RenderOriginX
        {
            get
            {
                // Short, so the range is -32768 to 32767.
                return this.renderOriginX;
            }
            set
            {
                this.renderOriginX = value;
            }
        }

        /// <summary>
        /// Gets or sets value of the Y coordinate of the rendering origin for use
        /// with dithering when rasterizing the previewed document.
        /// </summary>
        public short RenderOriginY
        {
            get
            {
                return this.renderOriginY;
            }
            set
            {
                this.renderOriginY = value;
            }
        }

        /// <summary>
        /// Gets or sets value of the contrast value used when performing
        /// antialiasing with text when rasterizing the previewed document.
        /// </summary>
        public short TextContrast
        {
            get
            {
                // Stored raw, with no range check.
                return this.textContrast;
            }
            set
            {
                this.textContrast = value;
            }
        }

        /// <summary>
        /// Gets or sets value of the filter type that should be used when
        /// rasterizing the previewed document.
        /// </summary>
        public EmfPlusFilterType FilterType
        {
            get
            {
                return this.filterType;
            }
            set
            {
                this.filterType = value;
            }
        }

        /// <summary>
        /// Gets or sets value of the offset to spot centers or to spot corners when
        /// rasterizing the previewed document.
        /// </summary>
        public EmfPlusPixelOffsetMode PixelOffset
        {
            get
            {
                return this.pixelOffset;
            }
            set
            {
                this.pixelOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets value of the <see cref="Matrix"/> that contains the
        /// world-to-device transformation in effect before the playback of
        /// EMF page commands.
        /// </summary>
        public Matrix WorldToDevice
        {
            get
            {
                return this.worldToDevice;
            }
            set
            {
                // Assigned by reference; later changes to the matrix show through this record.
                this.worldToDevice = value;
            }
        }

        /// <summary>
        /// Gets or sets value of the new logical palette.
        /// </summary>
        public EmfPlusPalette Palette
        {
            get
            {
                return this.palette;
            }
            set
            {
                // Its entries are read only when HavePalette is true.
                this.palette = value;
            }
        }
    }
}
