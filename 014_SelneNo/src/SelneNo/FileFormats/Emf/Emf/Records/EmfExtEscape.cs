/*
 * Holds an extended escape record: an input byte count and its raw escape data.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMR_EXTESCAPE record
    /// </summary>
    [EmfRecordSignature("EMR_EXTESCAPE")]
    public sealed class EmfExtEscape : EmfEscapeRecordType
    {
        /// <summary>
        /// Stored separately from Data and not checked against its length.
        /// </summary>
        private int cjIn;
        private byte[] data;

        public int CjIn
        {
            get => this.cjIn;

            set => this.cjIn = value;
        }

        public byte[] Data
        {
            get => this.data;

            set => this.data = value;
        }
    }
}
