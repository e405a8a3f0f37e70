using SelneNo.FileFormats.Emf.EmfPlus.Records;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Specifies an image effect that adjusts color intensities in an object.
    /// </summary>
    public sealed class EmfPlusColorBalanceEffect : EmfPlusImageEffectsObjectType
    {
        /// <summary>
        /// Gets or sets the cyan/red level.
        /// </summary>
        public int CyanRed { get; set; }

        /// <summary>
        /// Gets or sets the magenta/green level.
        /// </summary>
        public int MagentaGreen { get; set; }

        /// <summary>
        /// Gets or sets the yellow/blue level
        /// </summary>
        public int YellowBlue { get; set; }
    }
}
