using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Presentation
{
    /// <summary>
    /// Options for placing a watermark on a master slide. The shared settings come from
    /// PresentationWatermarkBaseSlideOptions.
    /// </summary>
    [ComVisible(false)]
    public sealed class PresentationWatermarkMasterSlideOptions : PresentationWatermarkBaseSlideOptions
    {
        
        /// <summary>
        /// Gets or sets a value indicating the position of master slide to which the watermarks is added.
        /// </summary>
        public int MasterSlideIndex { get; set; }

        #region Constructors and Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationWatermarkMasterSlideOptions"/> class.
        /// </summary>
        public PresentationWatermarkMasterSlideOptions()
        {
            // -1 is the starting index until a caller chooses a master slide.
            MasterSlideIndex = -1;
        }

        #endregion

    }
}
