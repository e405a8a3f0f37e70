using SelneNo.FileFormats.Emf.Emf.Consts;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMF SetTextAlign record
    /// </summary>
    public sealed class EmfSetTextAlign : EmfStateRecordType
    {
        /// <summary>
        /// Kept as a signed int although described as unsigned 32-bit, so values with the top bit
        /// set read back as negative. The setter does no range or flag check, and it starts at zero
        /// until set.
        /// </summary>
        private int textAlignmentMode;
        /// <summary>
        /// Default, internal EMF or EMF+ record constructor.
        /// </summary>
        /// <param name="source">Source <see cref="SelneNo.FileFormats.Emf.EmfFileType"/> record</param>
        public EmfSetTextAlign(EmfRecord source) : base(source)
        {
        }


        /// <summary>
        /// User EMF or EMF+ record constructor.
        /// </summary>
        public EmfSetTextAlign() : base(EmfRecordType.EMR_SETTEXTALIGN)
        {
        }
        /// <summary>
        /// A 32-bit unsigned integer that specifies the text-alignment mode.
        /// </summary>
        public int TextAlignmentMode
        {
            get
            {
                return textAlignmentMode;
            }
            set
            {
                textAlignmentMode = value;
            }
        }




    }
}
