using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Presentation
{
    /// <summary>
    /// Represents base options for applying watermark on layout slide.
    /// </summary>
    [ComVisible(false)]
    public sealed class PresentationWatermarkLayoutSlideOptions : PresentationWatermarkBaseSlideOptions
    {
        
        /// <summary>
        /// Gets or sets a value indicating the position of layout slide to which the watermarks is added.
        /// </summary>
        public int LayoutSlideIndex { get; set; }

        #region Constructors and Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationWatermarkLayoutSlideOptions"/> class.
        /// </summary>
        public PresentationWatermarkLayoutSlideOptions()
        {
            // -1 is the starting index when no layout slide has been chosen. Callers who target a
            // specific layout slide must overwrite it.
            LayoutSlideIndex = -1;    
        }

        #endregion


    }

}
