using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Presentation
{
    /// <summary>
    /// Represents base options for applying watermark on slides.
    /// </summary>
    [ComVisible(false)]
    public abstract class PresentationWatermarkBaseSlideOptions : PresentationWatermarkOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether shape watermark is locked.
        /// </summary>
        public bool IsLocked { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether existing text in the document is protected with unreadable
        /// characters.
        /// </summary>
        public bool ProtectWithUnreadableCharacters { get; set; }
        
        /// <summary>
        /// Gets or sets the shape name; its purpose is to identify the shape in the Silverlight API.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets alternative test for watermark shape.
        /// </summary>
        public string AlternativeText { get; set; }
        
        /// <summary>
        /// Gets or sets watermark effects options.
        /// </summary>
        public IPresentationWatermarkEffects Effects { get; set; }

        #region Constructors and Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationWatermarkBaseSlideOptions"/> class.
        /// </summary>
        protected PresentationWatermarkBaseSlideOptions()
        {
            // Every default here equals the value the runtime already gives a new object. The
            // assignments only make the starting state explicit, so removing them leaves behaviour
            // unchanged.
            AlternativeText = null;
            Name = null;
            ProtectWithUnreadableCharacters = false;
            this.IsLocked = false;
            // A null Effects means no effects object has been supplied. Any
            // IPresentationWatermarkEffects implementation can be assigned later.
            Effects = null;
        }

        #endregion


    }
}
