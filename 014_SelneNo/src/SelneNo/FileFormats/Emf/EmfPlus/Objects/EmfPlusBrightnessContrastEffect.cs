using SelneNo.FileFormats.Emf.EmfPlus.Records;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Specifies an image effect that adjusts the brightness and contrast of an object.
    /// </summary>
    public sealed class EmfPlusBrightnessContrastEffect : EmfPlusImageEffectsObjectType
    {
        /// <summary>
        /// Gets or sets the brightness level.
        /// </summary>
        public int BrightnessLevel { get; set; }

        /// <summary>
        /// Gets or sets contrast level.
        /// </summary>
        public int ContrastLevel { get; set; }
    }
}
