namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;
    using SelneNo.FileFormats.Wmf.Objects;

    /// <summary>
    ///  EMR_COMMENT_MULTI_FORMATS record
    ///  The EMR_COMMENT_MULTIFORMATS record contains a renderable format in addition to EMF. To discover the formats available in this record, the format table must be read first. 
    /// </summary>
    [EmfRecordSignature(EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_PUBLIC, (int)EmfEmrComment.EMR_MULTIFORMATS)]
    public sealed class EmfCommentMultiFormats : EmfCommentPublicRecordType
    {
        private Rectangle outputRect;
        private EmfFormat[] eFormat;
        private byte[][] formatData;

        public Rectangle OutputRect
        {
            get => this.outputRect;

            set => this.outputRect = value;
        }

        /// <summary>
        /// Exposes the eFormat field under the name AFormats.
        /// </summary>
        public EmfFormat[] AFormats
        {
            get => this.eFormat;
            set => this.eFormat = value;
        }

        /// <summary>
        /// Kept separately from AFormats, and nothing here checks that the two arrays have the same
        /// length. Code that pairs them by index must keep them aligned.
        /// </summary>
        public byte[][] FormatData
        {
            get => this.formatData;
            set => this.formatData = value;
        }
    }
}
