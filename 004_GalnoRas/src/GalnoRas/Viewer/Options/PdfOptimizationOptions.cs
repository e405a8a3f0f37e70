using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Options
{
    /// <summary>
    /// PDF optimization options specifies how to optimize PDF file.
    /// </summary>
    [ComVisible(false)]
    public class PdfOptimizationOptions
    {
        /// <summary>
        /// This backing field lets the ImageQuality setter replace out-of-range values before
        /// storing them.
        /// </summary>
        private int imageQuality;
        /// <summary>
        /// These flags are reached only through the internal ExtraFlag methods below, and all start
        /// false.
        /// </summary>
        private bool extraFlagOne;
        private bool extraFlagTwo;
        private bool extraFlagThree;
        private bool extraFlagFour;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfOptimizationOptions"/> class.
        /// </summary>
        public PdfOptimizationOptions()
        {
            // The defaults are 300 dpi maximum resolution and full image quality. Every bool
            // option starts false.
            MaxResolution = 300;
            // The field is written directly, so the range check in the ImageQuality setter does
            // not run here.
            imageQuality = 100;
        }

        /// <summary>
        /// Gets or sets a value indicating whether linearize mode will be enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if linearize mode enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Lineriaze { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether remove annotations.
        /// </summary>
        /// <value>
        ///   <c>true</c> if remove annotations; otherwise, <c>false</c>.
        /// </value>
        public bool RemoveAnnotations { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether remove form fields.
        /// </summary>
        /// <value>
        ///   <c>true</c> if remove form fields; otherwise, <c>false</c>.
        /// </value>
        public bool RemoveFormFields { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether convert images to gray scale.
        /// </summary>
        /// <value>
        ///   <c>true</c> if convert images to gray scale; otherwise, <c>false</c>.
        /// </value>
        public bool ConvertToGrayScale { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether subset fonts.
        /// </summary>
        /// <value>
        ///   <c>true</c> if subset fonts; otherwise, <c>false</c>.
        /// </value>
        public bool SubsetFonts { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether compress images.
        /// </summary>
        /// <value>
        ///   <c>true</c> if compress images; otherwise, <c>false</c>.
        /// </value>
        public bool CompressImages { get; set; }
        /// <summary>
        /// Gets or sets the image quality (in range from 1 to 100).
        /// </summary>
        /// <value>
        /// The image quality.
        /// </value>
        public int ImageQuality
        {
            get
            {
                return imageQuality;
            }
            set
            {
                // Out-of-range input is reset to 100, not clamped to the nearest bound. So 0, -5
                // and 150 all become 100, and 0 gives the highest quality rather than the lowest.
                if (value < 1 || value > 100)
                {
                    imageQuality = 100;
                }
                else
                {
                    imageQuality = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether resize images.
        /// </summary>
        /// <value>
        ///   <c>true</c> if resize images; otherwise, <c>false</c>.
        /// </value>
        public bool ResizeImages { get; set; }
        /// <summary>
        /// Gets or sets the maximum resolution (in dpi from 1 to 10000).
        /// </summary>
        /// <value>
        /// The maximum resolution.
        /// </value>
        public int MaxResolution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether spreadsheets should be optimized as well.
        /// </summary>
        /// <value>
        ///   <c>true</c> if optimize spreadsheets; otherwise, <c>false</c>.
        /// </value>
        public bool OptimizeSpreadsheets { get; set; }

        /// <summary>
        /// Each flag has an internal getter and setter as a pair of method overloads rather than a
        /// property, so only code in this assembly can read or change it. The overload without
        /// arguments reads the flag, and the one taking a bool writes it.
        /// </summary>
        internal bool ExtraFlagOne()
        {
            return extraFlagOne;
        }

        internal void ExtraFlagOne(bool value)
        {
            extraFlagOne = value;
        }

        internal bool ExtraFlagTwo()
        {
            return extraFlagTwo;
        }

        internal void ExtraFlagTwo(bool value)
        {
            extraFlagTwo = value;
        }

        internal bool ExtraFlagThree()
        {
            return extraFlagThree;
        }

        internal void ExtraFlagThree(bool value)
        {
            extraFlagThree = value;
        }

        internal bool ExtraFlagFour()
        {
            return extraFlagFour;
        }

        internal void ExtraFlagFour(bool value)
        {
            extraFlagFour = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether remove unused objects.
        /// </summary>
        /// <value>
        ///   <c>true</c> if remove unused objects; otherwise, <c>false</c>.
        /// </value>
        public bool RemoveUnusedObjects { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether remove unused streams.
        /// </summary>
        /// <value>
        ///   <c>true</c> if remove unused streams; otherwise, <c>false</c>.
        /// </value>
        public bool RemoveUnusedStreams { get; set; }
    }
}
