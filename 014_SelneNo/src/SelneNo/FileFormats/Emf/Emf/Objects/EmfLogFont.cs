using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Wmf.Records;

namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    /// <summary>
    /// The EMFLogFont structure defines the attributes of a logical font.
    /// </summary>
    public class EmfLogFont
        : EmfObject
    {
        /// <summary>
        /// Height of the font's character cell or character.
        /// </summary>
        private int height = 12;

        /// <summary>
        /// A 32-bit signed integer that specifies the average width, in logical units, of characters in the requested font.
        /// </summary>
        private int width;

        /// <summary>
        /// A 32-bit signed integer that specifies the angle, in tenths of degrees, between the escapement vector and the x-axis of the device.
        /// </summary>
        private int escapement;

        /// <summary>
        /// A 32-bit signed integer that specifies the angle, in tenths of degrees, between each character's baseline and the x-axis of the device.
        /// </summary>
        private int orientation;

        /// <summary>
        /// An EmfLogFontWeight enumeration that specifies the weight of the font in a range from 0 through 1000. For example, 400 is normal and 700 is bold. If this value is zero, a default weight is used.
        /// </summary>
        private EmfLogFontWeight weight;

        /// <summary>
        /// An 8-bit unsigned integer that specifies an italic font if set to 0x01; otherwise, it is set to 0x00.
        /// </summary>
        private byte italic;

        /// <summary>
        /// An 8-bit unsigned integer that specifies an underline font if set to 0x01; otherwise, it is set to 0x00.
        /// </summary>
        private byte underline;

        /// <summary>
        /// An 8-bit unsigned integer that specifies a strikeout font if set to 0x01; otherwise, it is set to 0x00.
        /// </summary>
        private byte strikeout;

        /// <summary>
        /// An 8-bit unsigned integer that specifies the character set.
        /// </summary>
        private WmfCharacterSet charSet;

        /// <summary>
        /// An OutPrecision enumeration that specifies the output precision. The output precision defines how closely the output must match the requested font's height, width, character orientation, escapement, pitch, and font type.
        /// </summary>
        private WmfOutPrecision outPrecision;

        /// <summary>
        /// A ClipPrecision enumeration that specifies the clipping precision. The clipping precision defines how to clip characters that are partially outside the clipping region.
        /// </summary>
        private WmfClipPrecisionFlags clipPrecision;

        /// <summary>
        /// A FontQuality enumeration that specifies the output quality. The output quality defines how carefully the GDI must attempt to match the logical-font attributes to those of an actual physical font.
        /// </summary>
        private WmfFontQuality quality;

        /// <summary>
        /// An 8-bit unsigned integer  that specifies the pitch and family of the font. Font families describe the look of a font in a general way.
        /// </summary>
        private WmfPitchAndFamily pitchAndFamily;

        /// <summary>
        /// A string of LF_FACESIZE 16-bit Unicode characters that contains a null-terminated Unicode string that specifies the typeface name of the font. The length of this string must not exceed 32 Unicode characters, including the NULL terminator.
        /// </summary>
        private string facename;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmfLogFont" /> class.
        /// </summary>
        public EmfLogFont()
            : base()
        {

        }

        /// <summary>
        /// Gets or sets <see cref="int"/>, a 32-bit signed integer that specifies the height, in logical units, of the font's character cell or character.
        /// </summary>
        public int Height
        {
            // Height starts at 12 from its initializer, and the setter maps 0 to 12. This getter
            // therefore never returns 0.
            get
            {
                return this.height;
            }

            set
            {
                // Zero is replaced rather than stored. Height = 0 reads back 12, while Height =
                // -16 or 16 reads back unchanged. Only zero is special; negatives and large values
                // pass through.
                if ( value == 0 )
                {
                    this.height = 12;
                }
                else
                {
                    this.height = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets <see cref="int"/>, a 32-bit signed integer that specifies the average width, in logical units, of characters in the requested font. If lfWidth is zero, the aspect ratio of the device is matched against the digitization aspect ratio of the available fonts to find the closest match, determined by the absolute value of the difference.
        /// </summary>
        public int Width
        {
            get
            {
                return this.width;
            }

            set
            {
                // Width 0 is stored as 0. Unlike Height there is no substitution, so the zero case
                // is left to whatever uses the font.
                this.width = value;
            }
        }
        /// <summary>
        /// Gets or sets <see cref="int"/>, a 32-bit signed integer that specifies the angle, in tenths of degrees, between the escapement vector and the x-axis of the device.
        /// </summary>
        public int Escapement
        {
            get
            {
                return this.escapement;
            }

            set
            {
                // The angle is in tenths of a degree, so 900 means 90 degrees and 3600 a full
                // turn. Values are neither wrapped nor range-checked.
                this.escapement = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="int"/>, a 32-bit signed integer that specifies the angle, in tenths of degrees, between each character's baseline and the x-axis of the device.
        /// </summary>
        public int Orientation
        {
            get
            {
                return this.orientation;
            }

            set
            {
                // Orientation is independent of Escapement, and setting one never changes the
                // other. For example, Escapement 900 with Orientation 0 is kept as is.
                this.orientation = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="EmfLogFontWeight"/>, an EmfLogFontWeight enumeration that specifies the weight of the font in a range from 0 through 1000.
        /// </summary>
        /// <value>The weight.</value>
        public EmfLogFontWeight Weight
        {
            get
            {
                return this.weight;
            }

            set
            {
                // Weight is not clamped to 0..1000. Any enum value, named or not, is kept.
                this.weight = value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="byte"/>, an 8-bit unsigned integer that specifies an italic font if set to 0x01; otherwise, it is set to 0x00.
        /// </summary>
        public byte Italic
        {
            get
            {
                return this.italic;
            }

            set
            {
                // Italic, Underline and Strikeout store the raw byte, so values other than 0x00
                // and 0x01 are kept as assigned.
                this.italic = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="byte"/>, an 8-bit unsigned integer that specifies an underline font if set to 0x01; otherwise, it is set to 0x00.
        /// </summary>
        public byte Underline
        {
            get
            {
                return this.underline;
            }

            set
            {
                this.underline = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="byte"/>, an 8-bit unsigned integer that specifies a strikeout font if set to 0x01; otherwise, it is set to 0x00.
        /// </summary>
        public byte Strikeout
        {
            get
            {
                return this.strikeout;
            }

            set
            {
                this.strikeout = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="WmfCharacterSet"/>, an 8-bit unsigned integer that specifies the character set.
        /// </summary>
        public WmfCharacterSet CharSet
        {
            // CharSet, OutPrecision, ClipPrecision, Quality and PitchAndFamily start at their
            // enum's zero value. The constructor sets nothing, and only Height has an initializer.
            get
            {
                return this.charSet;
            }

            set
            {
                this.charSet = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="WmfOutPrecision"/>, an OutPrecision enumeration that specifies the output precision.
        /// The output precision defines how closely the output must match the requested font's height, width, character orientation, escapement, pitch, and font type.
        /// </summary>
        /// <value>The out precision.</value>
        public WmfOutPrecision OutPrecision
        {
            get
            {
                return this.outPrecision;
            }

            set
            {
                this.outPrecision = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="WmfClipPrecisionFlags"/>, a ClipPrecision enumeration that specifies the clipping precision.
        /// The clipping precision defines how to clip characters that are partially outside the clipping region.
        /// </summary>
        /// <value>The clip precision. </value>
        public WmfClipPrecisionFlags ClipPrecision
        {
            get
            {
                return this.clipPrecision;
            }

            set
            {
                this.clipPrecision = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="WmfFontQuality"/>, a FontQuality enumeration that specifies the output quality.
        /// The output quality defines how carefully the GDI must attempt to match the logical-font attributes to those of an actual physical font.
        /// </summary>
        /// <value>The quality.</value>
        public WmfFontQuality Quality
        {
            get
            {
                return this.quality;
            }

            set
            {
                this.quality = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="WmfPitchAndFamily"/>, an 8-bit unsigned integer  that specifies the pitch and family of the font.
        /// Font families describe the look of a font in a general way.
        /// </summary>
        /// <value>The pitch and family.</value>
        public WmfPitchAndFamily PitchAndFamily
        {
            get
            {
                return this.pitchAndFamily;
            }

            set
            {
                // PitchAndFamily is held as a single value. Pitch and family are not split apart
                // here.
                this.pitchAndFamily = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="string"/>, a string of LF_FACESIZE 16-bit Unicode characters that contains a null-terminated Unicode string that specifies the typeface name of the font. The length of this string must not exceed 32 Unicode characters, including the NULL terminator.
        /// </summary>
        public string Facename
        {
            // Facename is null until assigned, since neither an initializer nor the constructor
            // sets it.
            get
            {
                return this.facename;
            }

            set
            {
                // There is no length check. A name longer than 32 characters, or null, is stored
                // unchanged.
                this.facename = value;
            }
        }

        /// <summary>
        /// The class is not sealed, so the cast also accepts a subclass instance. A result that is
        /// not an EmfLogFont throws InvalidCastException.
        /// </summary>
        internal override MetaObject DeepClone()
        {
            return (EmfLogFont)base.DeepClone();
        }
    }
}
