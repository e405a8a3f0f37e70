/*
 * Holds the object index and logical palette from a palette-creation record.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Objects;

    /// <summary>
    ///  EMR_CREATEPALETTE record type
    /// </summary>
    [EmfRecordSignature("EMR_CREATEPALETTE")]
    public sealed class EmfCreatePalette : EmfObjectCreationRecordType
    {
        /// <summary>
        /// Object-table index the palette is stored under, which later records use to refer to it.
        /// </summary>
        private int ihPal;
        private EmfLogPalette logPalette;

        public int IhPal
        {
            get => this.ihPal;

            set => this.ihPal = value;
        }

        public EmfLogPalette LogPalette
        {
            get => this.logPalette;

            set => this.logPalette = value;
        }
    }
}
