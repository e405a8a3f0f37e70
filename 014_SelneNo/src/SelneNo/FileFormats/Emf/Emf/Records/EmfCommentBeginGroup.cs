/*
 * Stores a public comment that opens a group: a bounding rectangle, a description count and the
 * description text. The attribute pairs the public comment identifier with the begin-group code to
 * select this type.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    /// <summary>
    /// EMR_COMMENT_BEGINGROUP Record
    /// </summary>
    [EmfRecordSignature(EmfCommentRecordType.CommentIdentifierEnum.EMR_COMMENT_PUBLIC, (int)EmfEmrComment.EMR_BEGINGROUP)]
    public sealed class EmfCommentBeginGroup : EmfCommentPublicRecordType
    {
        private Rectangle rectangle;
        /// <summary>
        /// Stored separately from Description, and nothing here checks that the count matches the
        /// text's length.
        /// </summary>
        private int nDescription;
        private string description;

        public Rectangle Rectangle
        {
            get => this.rectangle;

            set => this.rectangle = value;
        }

        public int NDescription
        {
            get => this.nDescription;
            set => this.nDescription = value;
        }

        public string Description
        {
            get => this.description;
            set => this.description = value;
        }
    }
}
