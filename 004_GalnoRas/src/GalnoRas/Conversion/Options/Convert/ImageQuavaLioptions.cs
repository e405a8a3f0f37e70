using System;
using System.Collections.Generic;
using System.Drawing;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Provides properties and methods for specifying options to convert images.
    /// </summary>
    [System.Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class ImageQuavaLioptions : CommonQuavaLioptions<ImageFileType>
    {
        /// <summary>
        /// Used for both resolutions in the constructor, so a fresh instance has 96 horizontal and
        /// 96 vertical.
        /// </summary>
        internal const int DefaultDpi = 96;
        /// <summary>
        /// The constructor sets none of width, height, rotation, brightness, contrast or gamma, so
        /// they all start at zero and grayscale starts false.
        /// </summary>
        private int width;
        private int height;
        private bool usePdf;
        private int horizontalResolution;
        private int verticalResolution;
        private TiffOptions tiffOptions;
        private PsdOptions psdOptions;
        private WebpOptions webpOptions;
        private bool grayscale;
        private int rotateAngle;
        private JpegOptions jpegOptions;
        private ImageFlipModes flipMode;
        private int brightness;
        private int contrast;
        private float gamma;
        private Color backgroundColor;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageQuavaLioptions" /> class.
        /// </summary>
        public ImageQuavaLioptions()
        {
            // Each nested options object is created up front so a fresh instance never returns
            // null from these getters. A caller can still assign null later.
            this.TiffOptions = new TiffOptions();
            this.PsdOptions = new PsdOptions();
            // Without this the inherited format keeps its type default; JPG is the stated default
            // target.
            this.Format = ImageFileType.Jpg;
            this.WebpOptions = new WebpOptions();
            this.HorizontalResolution = DefaultDpi;
            this.VerticalResolution = DefaultDpi;
            this.JpegOptions = new JpegOptions();
            this.FlipMode = ImageFlipModes.None;
            // Left unset, the field would hold Color.Empty, which does not compare equal to
            // Color.White.
            this.BackgroundColor = Color.White;
        }

        /// <summary>
        /// Gets or sets the image target width.
        /// </summary>
        public int Width
        {
            get
            {
                return this.width;
            }

            // No setter here checks range or sign; values are stored exactly as given.
            set
            {
                this.width = value;
            }
        }

        /// <summary>
        /// Gets or sets the image target height.
        /// </summary>
        public int Height
        {
            get
            {
                return this.height;
            }

            set
            {
                this.height = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use the PDF.
        /// </summary>
        public bool UsePdf
        {
            get
            {
                return this.usePdf;
            }

            set
            {
                this.usePdf = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal resolution of the image.
        /// </summary>
        public int HorizontalResolution
        {
            get
            {
                return this.horizontalResolution;
            }

            set
            {
                this.horizontalResolution = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical resolution of the image.
        /// </summary>
        public int VerticalResolution
        {
            get
            {
                return this.verticalResolution;
            }

            set
            {
                this.verticalResolution = value;
            }
        }

        /// <summary>
        /// Gets or sets the TIFF conversion options.
        /// </summary>
        public TiffOptions TiffOptions
        {
            get
            {
                return this.tiffOptions;
            }

            set
            {
                this.tiffOptions = value;
            }
        }

        /// <summary>
        /// Gets or sets the PSD conversion options.
        /// </summary>
        public PsdOptions PsdOptions
        {
            get
            {
                return this.psdOptions;
            }

            set
            {
                this.psdOptions = value;
            }
        }

        /// <summary>
        /// Gets or sets WebP conversion options.
        /// </summary>
        public WebpOptions WebpOptions
        {
            get
            {
                return this.webpOptions;
            }

            set
            {
                this.webpOptions = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether need convert to grayscale.
        /// </summary>
        public bool Grayscale
        {
            get
            {
                return this.grayscale;
            }

            set
            {
                this.grayscale = value;
            }
        }

        /// <summary>
        /// Gets or sets how degrees of the angle need to rotate.
        /// </summary>
        public int RotateAngle
        {
            get
            {
                return this.rotateAngle;
            }

            set
            {
                this.rotateAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the JPEG conversion options.
        /// </summary>
        public JpegOptions JpegOptions
        {
            get
            {
                return this.jpegOptions;
            }

            set
            {
                this.jpegOptions = value;
            }
        }

        /// <summary>
        /// Gets or sets the image(psd, webp, tiff, jpg) flip mode.
        /// </summary>
        public ImageFlipModes FlipMode
        {
            get
            {
                return this.flipMode;
            }

            set
            {
                this.flipMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the brightness.
        /// </summary>
        public int Brightness
        {
            get
            {
                return this.brightness;
            }

            set
            {
                this.brightness = value;
            }
        }

        /// <summary>
        /// Gets or sets the contrast.
        /// </summary>
        public int Contrast
        {
            get
            {
                return this.contrast;
            }

            set
            {
                this.contrast = value;
            }
        }

        /// <summary>
        /// Gets or sets the gamma correction.
        /// </summary>
        public float Gamma
        {
            get
            {
                return this.gamma;
            }

            set
            {
                this.gamma = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        /// <value>
        /// The color of the background.
        /// </value>
        public Color BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }

            set
            {
                this.backgroundColor = value;
            }
        }

        /// <summary>
        /// Gets the equality components.
        /// </summary>
        /// <returns>Collection of equality component.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Every setting that changes the output must be yielded here. Otherwise two options
            // that differ only in it compare as equal. The inherited watermark and page-selection
            // members are included alongside this class's own.
            yield return this.Format;
            yield return this.Watermark;
            yield return this.PageNumber;
            yield return this.PagesCount;
            yield return this.Pages;
            yield return this.Width;
            yield return this.Height;
            yield return this.UsePdf;
            yield return this.HorizontalResolution;
            yield return this.VerticalResolution;

            // Nested options objects are compared through their own Equals, so their equality
            // rules decide the result here.
            yield return this.TiffOptions;
            yield return this.PsdOptions;
            yield return this.WebpOptions;

            yield return this.Grayscale;
            yield return this.RotateAngle;
            yield return this.JpegOptions;
            yield return this.FlipMode;

            yield return this.Brightness;
            yield return this.Contrast;
            yield return this.Gamma;

            // System.Drawing Color equality also checks how the colour was made. Color.White
            // therefore does not equal Color.FromArgb(255, 255, 255, 255), even though both are
            // the same opaque white.
            yield return this.BackgroundColor;
        }
    }
}
