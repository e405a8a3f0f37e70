using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Contents.Presentation;

namespace GalnoRas.Watermark.Search.Watermarks
{
    /// <summary>
    /// Represents an Presentation background possible watermark.
    /// </summary>
    [ComVisible(false)]
    public class PresentationBackgroundPossibleWatermark : PossibleWatermark
    {
        #region Internal

        /// <summary>
        /// The watermark is the background image of the slide's image fill. Only the slide is
        /// stored, so every read sees the current background.
        /// </summary>
        internal PresentationBackgroundPossibleWatermark(PresentationBaseSlide slide)
        {
            this.slide = slide;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the content part which contains the possible watermark.
        /// </summary>
        public override ContentPart Parent
        {
            get
            {
                return this.slide;
            }
        }

        /// <summary>
        /// Gets the width of this PossibleWatermark.
        /// </summary>
        public override double Width
        {
            get
            {
                // Width and height come from GetSize and are in pixels. X, Y and rotation are
                // always reported as zero.
                return this.GetSize().GetWidth();
            }
        }

        /// <summary>
        /// Gets the height of this PossibleWatermark.
        /// </summary>
        public override double Height
        {
            get
            {
                return this.GetSize().GetHeight();
            }
        }

        /// <summary>
        /// Gets the X coordinate of this PossibleWatermark.
        /// </summary>
        public override double X
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Gets the Y coordinate of this PossibleWatermark.
        /// </summary>
        public override double Y
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Gets an angle of rotation for the watermark.
        /// </summary>
        public override double RotateAngle
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Gets the unit of measurement used for the possible watermark's values.
        /// </summary>
        public override UnitOfMeasurement UnitOfMeasurement
        {
            get
            {
                return UnitOfMeasurement.Pixel;
            }
        }

        #endregion

        #region Internal Methods

        internal override WatermarkableImage GetWatermarkableImage()
        {
            return this.slide.ImageFillFormat.BackgroundImage;
        }

        internal override void SetImageData(byte[] watermarkImageData)
        {
            // Null clears the background image. Otherwise the bytes are wrapped in a new
            // PresentationWatermarkableImage that replaces the current one.
            this.slide.ImageFillFormat.BackgroundImage = watermarkImageData == null ? null : new PresentationWatermarkableImage(watermarkImageData);
        }

        internal override void Detach()
        {
            // Detach clears the background image, which has the same effect as SetImageData(null).
            this.slide.ImageFillFormat.BackgroundImage = null;
        }

        #endregion

        #region Private Fields

        private readonly PresentationBaseSlide slide;

        #endregion
    }
}
