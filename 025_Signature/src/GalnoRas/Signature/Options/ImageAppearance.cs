using System;
using System.Drawing;
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The class is used for providing the access to digital signature image graphical appearance and used with
    /// ImageStampSignOptions.
    /// </summary>
    public class ImageAppearance : SignatureAppearance
    {
        #region Field declaration

        private bool grayscale;
        private float brightness;
        private float contrast;
        private float gammaCorrection;
        private Color? borderColor;
        private ExtendedDashStyle borderDashStyle;
        private int borderWeight;
        
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageAppearance" /> class.
        /// </summary>
        public ImageAppearance()
        {
            // These defaults make RequiresProcessing return false. Tone values of 1F are neutral,
            // and zero weight with a null color means no border.
            Grayscale = false;
            Brightness = 1F;
            Contrast = 1F;
            GammaCorrection = 1F;
            BorderColor = null;
            BorderDashStyle = ExtendedDashStyle.Default;
            BorderWeight = 0; //indicator that border it is not required
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether grayscale is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [grayscale]; otherwise, <c>false</c>.
        /// </value>
        public bool Grayscale
        {
            get { return grayscale; }
            set
            {
                grayscale = value;
            }
        }

        /// <summary>
        /// Gets or sets the brightness. Brightness affects the gray level of the image. The gray-level histogram of a
        /// low-contrast image is concentrated in a narrow band. Adjusting brightness translates the whole gray-level
        /// histogram right or left
        /// </summary>
        /// <value>
        /// A parameter that determines image brightness. Brightness is set between 0.0 and 10.0, where 1.0 
        /// corresponds to the original brightness.
        /// </value>
        public float Brightness
        {
            get { return brightness; }
            set
            {
                brightness = value;
            }
        }

        /// <summary>
        /// Gets or sets the contrast. Contrast directly controls the ratio between the dark-grey and bright-grey parts
        /// of the image. You will need to choose a suitable value of contrast in order to distinguish between different
        /// bright-level details in the image
        /// </summary>
        /// <value>
        /// A parameter that controls the ratio between the dark-grey and bright-grey parts of the image.
        /// </value>
        public float Contrast
        {
            get { return contrast; }
            set
            {
                contrast = value;
            }
        }

        /// <summary>
        /// Gets or sets the gamma correction. Images with different gamma parameters can appear the same on
        /// high-gamma systems, such as Macintosh computers(gamma parameter is 1.8) and low-gamma systems, 
        /// such as Windows and UNIX-based machines (gamma parameter is 2.2-2.5)
        /// </summary>
        /// <value>
        /// Gamma parameter. 1 - does not do gamma-transformation.
        /// </value>
        public float GammaCorrection
        {
            get { return gammaCorrection; }
            set
            {
                gammaCorrection = value;
            }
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
        #endregion

        #region Methods

        /// <summary>
        /// Determines whether [is border enabled].
        /// </summary>
        /// <returns></returns>
        internal bool HasVisibleBorder()
        {
            // Needs all three: a positive weight, a color that is set, and a color other than
            // Color.Transparent. For example, weight 2 with a null color draws no border.
            bool result = (BorderWeight > 0) && (BorderColor.HasValue &&
                                                 BorderColor.GetValueOrDefault() != Color.Transparent);
            return result;
        }

        /// <summary>
        /// Determines whether [is grayscale enabled].
        /// </summary>
        /// <returns></returns>
        internal bool UsesGrayscale()
        {
            return Grayscale;
        }

        /// <summary>
        /// Determines whether [is brightness contrast].
        /// </summary>
        /// <returns></returns>
        internal bool HasToneAdjustment()
        {
            // Exact float comparison: any value other than exactly 1 (such as 1.0001) counts as an
            // adjustment.
            return !(Brightness.Equals(1F) && Contrast.Equals(1F) && GammaCorrection.Equals(1F));
        }

        /// <summary>
        /// Determines whether [is appearance enabled].
        /// </summary>
        /// <returns></returns>
        internal bool RequiresProcessing()
        {
            // Checks run in order (border, grayscale, tone) and stop at the first true one. The
            // result starts false, so the border check always runs.
            bool result = false;
            if (!result)
            {
                result = HasVisibleBorder();
            }
            if (!result)
            {
                result = UsesGrayscale();
            }
            if (!result)
            {
                result = HasToneAdjustment();
            }
            return result;
        }

        #endregion
    }
}
