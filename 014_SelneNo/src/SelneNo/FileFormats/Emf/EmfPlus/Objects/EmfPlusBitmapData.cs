using SelneNo.Colors;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.IO;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Holds a palette and raw pixel bytes; the setters store the array reference, so callers share
    /// it.
    /// </summary>
    public sealed class EmfPlusBitmapData : EmfPlusBaseBitmapData
    {
        /// <summary>
        /// Gets or sets the palette. 
        /// </summary>
        public EmfPlusPalette Colors { get; set; }

        /// <summary>
        /// Gets or sets the pixel data. 
        /// </summary>
        public byte[] PixelData { get; set; }
    }
}
