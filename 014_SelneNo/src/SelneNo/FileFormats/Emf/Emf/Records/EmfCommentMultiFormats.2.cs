/*
 * Public comment record holding an output Rectangle, an array of EmfFormat descriptors and a
 * jagged array of per-format byte blocks.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfCommentMultiFormats : EmfCommentPublicRecordType
    {
        private Rectangle outputRect;
        private EmfFormat[] formats;
        private byte[][] formatData;

        public EmfCommentMultiFormats(EmfRecord source) : base(source)
        {
        }

        public EmfFormat[] AFormats
        {
            get
            {
                return this.formats;
            }
            set
            {
                this.formats = value;
            }
        }

        /// <summary>
        /// FormatData is a separate array from AFormats. This class checks no relation between
        /// their lengths, so any pairing is up to the code that fills them.
        /// </summary>
        public byte[][] FormatData
        {
            get
            {
                return this.formatData;
            }
            set
            {
                this.formatData = value;
            }
        }

        public Rectangle OutputRect
        {
            get
            {
                return this.outputRect;
            }
            set
            {
                this.outputRect = value;
            }
        }
    }
}
