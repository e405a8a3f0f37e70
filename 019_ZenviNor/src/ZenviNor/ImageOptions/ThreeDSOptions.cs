using ZenviNor;

namespace ZenviNor.ImageOptions
{
    /// <summary>
    /// Options for exporting 3ds images
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class ThreeDSOptions : ImageOptionsBase
    {
        /// <summary>
        /// Gets the image file format
        /// </summary>
        public override FileFormat TargetFormat
        {
            get
            {
                // The format is fixed and has no setter.
                return FileFormat.ThreeDS;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal override bool IsCompactOutput()
        {
            // This always returns true, so every 3DS export asks the base class for compact
            // output.
            return true;
        }
    }
}
