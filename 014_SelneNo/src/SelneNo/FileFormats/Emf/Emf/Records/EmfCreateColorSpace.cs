/*
 * Holds the object index and logical color space of a color-space creation record.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Wmf.Objects;

    /// <summary>
    ///  EMR_CREATECOLORSPACE record
    ///  This record defines a logical color space.
    /// </summary>
    [EmfRecordSignature("EMR_CREATECOLORSPACE")]
    public sealed class EmfCreateColorSpace : EmfObjectCreationRecordType
    {
        /// <summary>
        /// Object-table index under which the color space is registered for later selection or
        /// deletion.
        /// </summary>
        private int ihCS;
        private WmfLogColorSpace lcs;

        public int IhCS
        {
            get => this.ihCS;

            set => this.ihCS = value;
        }

        public WmfLogColorSpace Lcs
        {
            get => this.lcs;

            set => this.lcs = value;
        }
    }
}
