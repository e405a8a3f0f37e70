using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Presentation
{
    /// <summary>
    /// Represents base options for applying watermark on slides.
    /// </summary>
    [ComVisible(false)]
    public sealed class PresentationWatermarkSlideOptions : PresentationWatermarkBaseSlideOptions
    {
        
        /// <summary>
        /// Gets or sets a value indicating the position of slide to which the watermarks is added.
        /// </summary>
        public int SlideIndex { get; set; }

        #region Constructors and Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationWatermarkSlideOptions"/> class.
        /// </summary>
        public PresentationWatermarkSlideOptions()
        {   
            // -1 is the starting index until a caller assigns a slide position. The notes, layout
            // and master variants use the same value.
            SlideIndex = -1;                    
        }

        #endregion
    }
}
