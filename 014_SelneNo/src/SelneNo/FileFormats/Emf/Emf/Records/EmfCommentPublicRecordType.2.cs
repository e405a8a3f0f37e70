/*
 * Abstract base for public comment records. It stores the comment identifier in a field to satisfy
 * the abstract CommentIdentifier, and adds a PublicCommentIdentifier of type EmfEmrComment that
 * subclasses share.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    public abstract class EmfCommentPublicRecordType : EmfCommentRecordType
    {
        private CommentIdentifierEnum commentIdentifier;
        private EmfEmrComment publicCommentIdentifier;

        protected EmfCommentPublicRecordType(EmfRecord source) : base(source)
        {
        }

        protected EmfCommentPublicRecordType(EmfRecordType type) : base(type)
        {
        }

        /// <summary>
        /// Unlike EmfComment, which computes the identifier from its bytes, this version is freely
        /// settable and starts at 0, the value of EMR_COMMENT_EMFSPOOL.
        /// </summary>
        public override CommentIdentifierEnum CommentIdentifier
        {
            get
            {
                return this.commentIdentifier;
            }
            set
            {
                this.commentIdentifier = value;
            }
        }

        public EmfEmrComment PublicCommentIdentifier
        {
            get
            {
                return this.publicCommentIdentifier;
            }
            set
            {
                this.publicCommentIdentifier = value;
            }
        }
    }
}
