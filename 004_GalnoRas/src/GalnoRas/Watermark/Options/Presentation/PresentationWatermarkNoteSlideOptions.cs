using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Presentation
{
    /// <summary>
    /// Represents base options for apply watermark on notes slides.
    /// </summary>
    [ComVisible(false)]
    public sealed class PresentationWatermarkNoteSlideOptions : PresentationWatermarkBaseSlideOptions
    {
        /// <summary>
        /// Gets or sets a value indicating the position of notes slide to which the watermarks is added.
        /// </summary>
        public int SlideIndex { get; set; }

        #region Constructors and Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationWatermarkNoteSlideOptions"/> class.
        /// </summary>
        public PresentationWatermarkNoteSlideOptions()
        {
            // -1 stays in place until a notes slide position is assigned. This matches the
            // starting value of the other slide option classes.
            SlideIndex = -1;    
        }

        #endregion
    }
}
