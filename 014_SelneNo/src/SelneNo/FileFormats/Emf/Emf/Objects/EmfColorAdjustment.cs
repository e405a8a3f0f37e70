using SelneNo.FileFormats.Emf.Emf.Consts;

namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    /// <summary>
    /// The EMFColorAdjustment represents the ColorAdjustment Object.
    /// </summary>
    public sealed class EmfColorAdjustment
        : EmfObject
    {
        /// <summary>
        /// An unsigned integer that specifies the size, in bytes, of this object.
        /// </summary>
        private short size;

        /// <summary>
        /// An unsigned integer that specifies values that register this color adjustment
        /// </summary>
        private EmfColorAdjustmentEnum values;

        /// <summary>
        /// An unsigned integer that specifies the type of reference illuminant type
        /// </summary>
        private EmfIlluminant illuminantIndex;

        /// <summary>
        /// A signed integer that specifies red gamma value to apply to the target bitmap
        /// </summary>
        private short redGamma;

        /// <summary>
        /// A signed integer that specifies green gamma value to apply to the target bitmap
        /// </summary>
        private short greenGamma;

        /// <summary>
        /// A signed integer that specifies blue gamma value to apply to the target bitmap
        /// </summary>
        private short blueGamma;

        /// <summary>
        /// A signed integer that specifies the base level of luminance for the reference white level
        /// </summary>
        private short referenceBlack;

        /// <summary>
        ///  A signed integer that specifies the best possible white point of the imaging medium corresponding to the input reference white level
        /// </summary>
        private short referenceWhite;

        /// <summary>
        /// A signed integer that specifies the scale factor for color populating in the tonal mapping process.
        /// </summary>
        private short contrast;

        /// <summary>
        /// A signed integer that specifies the amount to add to all values in the image prior to tonal mapping
        /// </summary>
        private short brightness;

        /// <summary>
        /// A signed integer that specifies the color saturation in pseudo-HSV color space
        /// </summary>
        private short colorfullness;

        /// <summary>
        /// A signed integer  that specifies the color saturation in pseudo-HSV color space.
        /// </summary>
        private short redGreenTint;

        /// <summary>
        /// Gets or sets <see cref="short"/>, an unsigned integer that specifies the size in bytes of this object.
        /// </summary>
        public short Size
        {
            get
            {
                return this.size;
            }

            set
            {
                // Size is a signed short, so a byte count over 32767 can only be held as a
                // negative number. The setter does not compare it with the object's real size.
                this.size = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="EmfColorAdjustmentEnum"/>, an unsigned integer that specifies values that register this color adjustment
        /// </summary>
        public EmfColorAdjustmentEnum Values
        {
            get
            {
                return this.values;
            }

            set
            {
                // Any EmfColorAdjustmentEnum value is stored unchanged, including one with no
                // named member.
                this.values = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="EmfIlluminant"/>, an unsigned integer that specifies the type of reference illuminant type.
        /// </summary>
        public EmfIlluminant IlluminantIndex
        {
            get
            {
                return this.illuminantIndex;
            }

            set
            {
                // IlluminantIndex is stored without validation. An unnamed enum number is kept as
                // it is.
                this.illuminantIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="short"/>, a signed integer that specifies red gamma value to apply to the target bitmap.
        /// </summary>
        public short RedGamma
        {
            get
            {
                return this.redGamma;
            }

            set
            {
                // Each gamma setter accepts any short, including zero and negatives. Nothing here
                // clamps the value, so callers that need a valid range have to enforce it.
                this.redGamma = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="short"/>, a signed integer that specifies green gamma value to apply to the target bitmap.
        /// </summary>
        public short GreenGamma
        {
            get
            {
                return this.greenGamma;
            }

            set
            {
                this.greenGamma = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="short"/>, a signed integer that specifies blue gamma value to apply to the target bitmap.
        /// </summary>
        public short BlueGamma
        {
            get
            {
                return this.blueGamma;
            }

            set
            {
                this.blueGamma = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="short"/>, a signed integer that specifies the base level of luminance for the reference white
        /// </summary>
        public short ReferenceBlack
        {
            get
            {
                return this.referenceBlack;
            }

            set
            {
                // ReferenceBlack and ReferenceWhite are set independently. Nothing keeps black
                // below white, so an inverted pair is stored as given.
                this.referenceBlack = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="short"/>, a signed integer that specifies the best possible white point of the imaging medium corresponding to the input reference white
        /// </summary>
        public short ReferenceWhite
        {
            get
            {
                return this.referenceWhite;
            }

            set
            {
                this.referenceWhite = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="short"/>, a signed integer that specifies the scale factor for color populating in the tonal mapping process.
        /// </summary>
        public short Contrast
        {
            get
            {
                return this.contrast;
            }

            set
            {
                // Contrast is a signed short, and negative values keep their sign.
                this.contrast = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="short"/>, a signed integer that specifies the amount to add to all values in the image prior to tonal mapping.
        /// </summary>
        public short Brightness
        {
            get
            {
                return this.brightness;
            }

            set
            {
                // Brightness accepts negative values. Nothing here limits the amount.
                this.brightness = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="short"/>, a signed integer that specifies the color saturation in pseudo-HSV color space.
        /// </summary>
        public short Colorfullness
        {
            get
            {
                return this.colorfullness;
            }

            set
            {
                // Colorfullness is stored as assigned, with no range check.
                this.colorfullness = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="short"/>, a signed integer  that specifies the color saturation in pseudo-HSV color space.
        /// </summary>
        public short RedGreenTint
        {
            get
            {
                return this.redGreenTint;
            }

            set
            {
                // RedGreenTint is a separate field from Colorfullness even though both summaries
                // describe saturation. Each setter writes only its own field.
                this.redGreenTint = value;
            }
        }
    }
}
